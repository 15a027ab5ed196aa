// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: colour, material and dirty flags; a rebuild fills a VertexHelper with the real mesh, runs the mesh effects and hands it to the CanvasRenderer. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    [ExecuteInEditMode]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        private static readonly VertexHelper s_VertexHelper = new VertexHelper();
        private static Material s_DefaultUI;

        [SerializeField]
        protected Material m_Material;

        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private bool m_RaycastTarget = true;

        [System.NonSerialized]
        private RectTransform m_RectTransform;

        [System.NonSerialized]
        private CanvasRenderer m_CanvasRenderer;

        [System.NonSerialized]
        private bool m_VertsDirty;

        [System.NonSerialized]
        private bool m_MaterialDirty;

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                {
                    return;
                }
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null)
                {
                    m_RectTransform = GetComponent<RectTransform>();
                }
                return m_RectTransform;
            }
        }

        /// <summary>The nearest enabled Canvas at or above this object.</summary>
        public Canvas canvas
        {
            get
            {
                foreach (Canvas c in GetComponentsInParent<Canvas>(false))
                {
                    if (c.isActiveAndEnabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        /// <summary>The built-in UI material (shader "UI/Default"), shared by every graphic.</summary>
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                {
                    // Unity returns the built-in canvas material from
                    // Canvas.GetDefaultCanvasMaterial; this stub builds its own Material from the
                    // UI/Default shader on first use and keeps it in s_DefaultUI.
                    s_DefaultUI = new Material(Shader.Find("UI/Default"));
                    s_DefaultUI.name = "Default UI Material";
                }
                return s_DefaultUI;
            }
        }

        /// <summary>The material used when none is set.</summary>
        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value)
                {
                    return;
                }
                m_Material = value;
                SetMaterialDirty();
            }
        }

        /// <summary>The material after every IMaterialModifier on the object had its say.</summary>
        public virtual Material materialForRendering
        {
            get
            {
                Material current = material;
                foreach (IMaterialModifier modifier in GetComponents<IMaterialModifier>())
                {
                    if (modifier is Behaviour b && !b.isActiveAndEnabled)
                    {
                        continue;
                    }
                    current = modifier.GetModifiedMaterial(current);
                }
                return current;
            }
        }

        public virtual Texture mainTexture
        {
            // Unity's Graphic returns the white texture (Texture2D.whiteTexture) here; this stub
            // returns null, so UpdateMaterial passes null to SetTexture unless a subclass
            // overrides this.
            get { return null; }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            if (!IsActive())
            {
                return;
            }
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive())
            {
                return;
            }
            m_VertsDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        public virtual void SetMaterialDirty()
        {
            if (!IsActive())
            {
                return;
            }
            m_MaterialDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (gameObject.activeInHierarchy)
            {
                if (CanvasUpdateRegistry.IsRebuildingLayout())
                {
                    SetVerticesDirty();
                }
                else
                {
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        protected override void OnBeforeTransformParentChanged()
        {
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        protected override void OnTransformParentChanged()
        {
            base.OnTransformParentChanged();
            if (!IsActive())
            {
                return;
            }
            SetAllDirty();
        }

        protected override void OnEnable()
        {
            // Unity's OnEnable also registers the graphic with GraphicRegistry for its canvas,
            // which is where GraphicRaycaster finds its targets; this stub skips that, and its
            // OnDisable does not unregister it either.
            base.OnEnable();
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            if (canvasRenderer != null)
            {
                canvasRenderer.Clear();
            }
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (canvasRenderer == null || canvasRenderer.cull)
            {
                return;
            }
            if (update == CanvasUpdate.PreRender)
            {
                if (m_VertsDirty)
                {
                    UpdateGeometry();
                    m_VertsDirty = false;
                }
                if (m_MaterialDirty)
                {
                    UpdateMaterial();
                    m_MaterialDirty = false;
                }
            }
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }

        protected virtual void UpdateMaterial()
        {
            if (!IsActive() || canvasRenderer == null)
            {
                return;
            }
            canvasRenderer.SetMaterial(materialForRendering, 0);
            canvasRenderer.SetTexture(mainTexture);
        }

        /// <summary>Builds the mesh: OnPopulateMesh, then every enabled mesh modifier on the object.</summary>
        protected virtual void UpdateGeometry()
        {
            DoMeshGeneration();
        }

        private void DoMeshGeneration()
        {
            if (rectTransform != null && rectTransform.rect.width >= 0 && rectTransform.rect.height >= 0)
            {
                OnPopulateMesh(s_VertexHelper);
            }
            else
            {
                s_VertexHelper.Clear();
            }

            List<Component> components = new List<Component>(GetComponents<Component>());
            foreach (Component component in components)
            {
                IMeshModifier modifier = component as IMeshModifier;
                if (modifier == null || (component is Behaviour b && !b.isActiveAndEnabled))
                {
                    continue;
                }
                modifier.ModifyMesh(s_VertexHelper);
            }

            canvasRenderer.SetMesh(s_VertexHelper);
            s_VertexHelper.Clear();
        }

        /// <summary>A quad over the rect in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            Vector4 v = new Vector4(r.x, r.y, r.x + r.width, r.y + r.height);
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(v.x, v.y), color32, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(v.x, v.w), color32, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(v.z, v.w), color32, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(v.z, v.y), color32, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public Rect GetPixelAdjustedRect()
        {
            // Unity snaps the rect to pixels through RectTransformUtility.PixelAdjustRect when the
            // canvas is pixel perfect and not in world space; this stub always returns the plain
            // rect.
            return rectTransform.rect;
        }
    }

    public interface IMaterialModifier
    {
        Material GetModifiedMaterial(Material baseMaterial);
    }

    /// <summary>A Graphic that a Mask or RectMask2D can clip.</summary>
    public abstract class MaskableGraphic : Graphic, IMaterialModifier
    {
        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            // Unity's MaskableGraphic swaps in a stencil material here when a Mask is above it;
            // this stub returns the base material unchanged, so masking never alters
            // materialForRendering.
            return baseMaterial;
        }
    }
}

