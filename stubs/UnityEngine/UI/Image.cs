// Stand-in for UnityEngine.UI.Image: holds its sprite, type and fill settings; its mesh is the sprite's quad (filled horizontally or vertically when asked). Nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic, ILayoutElement
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private Type m_Type = Type.Simple;

        [SerializeField]
        private bool m_PreserveAspect;

        /// <summary>
        /// Unity exposes fillMethod and fillOrigin as public properties; here they are private
        /// fields set only by serialization, so the fill keeps these defaults unless serialized
        /// data changes them.
        /// </summary>
        [SerializeField]
        private FillMethod m_FillMethod = FillMethod.Radial360;

        [SerializeField]
        private float m_FillAmount = 1f;

        [SerializeField]
        private int m_FillOrigin;

        protected Image()
        {
        }

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                {
                    return;
                }
                m_Sprite = value;
                SetAllDirty();
            }
        }

        /// <summary>
        /// Unity returns overrideSprite when one is set, else sprite; this stub has no override, so
        /// this is always m_Sprite.
        /// </summary>
        private Sprite activeSprite
        {
            get { return m_Sprite; }
        }

        public Type type
        {
            get { return m_Type; }
            set
            {
                if (m_Type == value)
                {
                    return;
                }
                m_Type = value;
                SetVerticesDirty();
            }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set
            {
                if (m_PreserveAspect == value)
                {
                    return;
                }
                m_PreserveAspect = value;
                SetVerticesDirty();
            }
        }

        /// <summary>Part of the image shown when the type is Filled, clamped to 0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (m_FillAmount == clamped)
                {
                    return;
                }
                m_FillAmount = clamped;
                SetVerticesDirty();
            }
        }

        public override Texture mainTexture
        {
            // Without a sprite, Unity falls back to the material's main texture or the white
            // texture; this stub returns null.
            get { return activeSprite != null ? activeSprite.texture : null; }
        }

        /// <summary>Sprite pixels per canvas unit: the sprite's pixelsPerUnit over the canvas's reference.</summary>
        public float pixelsPerUnit
        {
            get
            {
                float spritePixelsPerUnit = 100f;
                if (activeSprite != null)
                {
                    spritePixelsPerUnit = activeSprite.pixelsPerUnit;
                }
                float referencePixelsPerUnit = 100f;
                Canvas c = canvas;
                if (c != null)
                {
                    referencePixelsPerUnit = c.referencePixelsPerUnit;
                }
                return spritePixelsPerUnit / referencePixelsPerUnit;
            }
        }

        /// <summary>Sizes the rect to the sprite's pixel size (anchors collapsed onto anchorMin).</summary>
        public void SetNativeSize()
        {
            if (activeSprite == null)
            {
                return;
            }
            float w = activeSprite.rect.width / pixelsPerUnit;
            float h = activeSprite.rect.height / pixelsPerUnit;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(w, h);
            SetAllDirty();
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (activeSprite == null)
            {
                base.OnPopulateMesh(toFill);
                return;
            }
            toFill.Clear();
            Vector4 uv = GetOuterUV(activeSprite);
            // Unity builds nine-slice and tiled meshes for the Sliced and Tiled types and trims
            // the sprite's transparent padding; this stub draws one quad for every type, with no
            // padding trim.
            Rect r = GetDrawingRect(m_Type == Type.Simple || m_Type == Type.Filled ? m_PreserveAspect : false);
            Vector4 v = new Vector4(r.xMin, r.yMin, r.xMax, r.yMax);

            if (m_Type == Type.Filled)
            {
                if (m_FillAmount <= 0f)
                {
                    return;
                }
                if (m_FillMethod == FillMethod.Horizontal)
                {
                    float cut = (v.z - v.x) * (1f - m_FillAmount);
                    float uvCut = (uv.z - uv.x) * (1f - m_FillAmount);
                    if (m_FillOrigin == 1)
                    {
                        v.x += cut;
                        uv.x += uvCut;
                    }
                    else
                    {
                        v.z -= cut;
                        uv.z -= uvCut;
                    }
                }
                else if (m_FillMethod == FillMethod.Vertical)
                {
                    float cut = (v.w - v.y) * (1f - m_FillAmount);
                    float uvCut = (uv.w - uv.y) * (1f - m_FillAmount);
                    if (m_FillOrigin == 1)
                    {
                        v.y += cut;
                        uv.y += uvCut;
                    }
                    else
                    {
                        v.w -= cut;
                        uv.w -= uvCut;
                    }
                }
                // The radial methods keep the whole quad: nothing is drawn, so the wedge is not cut.
            }

            Color32 color32 = color;
            toFill.AddVert(new Vector3(v.x, v.y), color32, new Vector2(uv.x, uv.y));
            toFill.AddVert(new Vector3(v.x, v.w), color32, new Vector2(uv.x, uv.w));
            toFill.AddVert(new Vector3(v.z, v.w), color32, new Vector2(uv.z, uv.w));
            toFill.AddVert(new Vector3(v.z, v.y), color32, new Vector2(uv.z, uv.y));
            toFill.AddTriangle(0, 1, 2);
            toFill.AddTriangle(2, 3, 0);
        }

        /// <summary>The sprite's UV bounds in its texture (xMin, yMin, xMax, yMax).</summary>
        private static Vector4 GetOuterUV(Sprite s)
        {
            Vector2[] uvs = s.uv;
            if (uvs == null || uvs.Length == 0)
            {
                return new Vector4(0f, 0f, 1f, 1f);
            }
            Vector4 result = new Vector4(uvs[0].x, uvs[0].y, uvs[0].x, uvs[0].y);
            foreach (Vector2 p in uvs)
            {
                result.x = Mathf.Min(result.x, p.x);
                result.y = Mathf.Min(result.y, p.y);
                result.z = Mathf.Max(result.z, p.x);
                result.w = Mathf.Max(result.w, p.y);
            }
            return result;
        }

        /// <summary>The rect, shrunk around the pivot to the sprite's aspect ratio when asked.</summary>
        private Rect GetDrawingRect(bool shouldPreserveAspect)
        {
            Rect r = GetPixelAdjustedRect();
            if (!shouldPreserveAspect || activeSprite == null || activeSprite.rect.height <= 0f || r.height <= 0f)
            {
                return r;
            }
            float spriteRatio = activeSprite.rect.width / activeSprite.rect.height;
            float rectRatio = r.width / r.height;
            if (spriteRatio > rectRatio)
            {
                float oldHeight = r.height;
                r.height = r.width * (1f / spriteRatio);
                r.y += (oldHeight - r.height) * rectTransform.pivot.y;
            }
            else
            {
                float oldWidth = r.width;
                r.width = r.height * spriteRatio;
                r.x += (oldWidth - r.width) * rectTransform.pivot.x;
            }
            return r;
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public virtual float minWidth
        {
            get { return 0f; }
        }

        /// <summary>The sprite's width in canvas units; 0 without a sprite.</summary>
        public virtual float preferredWidth
        {
            // For the Sliced and Tiled types, Unity uses the sprite's border-based minimum size
            // here; this stub always uses the full sprite rect.
            get { return activeSprite == null ? 0f : activeSprite.rect.width / pixelsPerUnit; }
        }

        public virtual float flexibleWidth
        {
            get { return -1f; }
        }

        public virtual float minHeight
        {
            get { return 0f; }
        }

        public virtual float preferredHeight
        {
            get { return activeSprite == null ? 0f : activeSprite.rect.height / pixelsPerUnit; }
        }

        public virtual float flexibleHeight
        {
            get { return -1f; }
        }

        public virtual int layoutPriority
        {
            get { return 0; }
        }
    }
}
