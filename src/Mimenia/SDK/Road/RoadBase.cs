using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Road
{
    /// <summary>
    /// Дорога на сетке клеток: клетки (Points) с типами по соседям, правка с неподтверждёнными клетками
    /// (UnconfirmedPoints), метки узлов A* под клетками и сохранение.
    /// </summary>
    public abstract class RoadBase : MonoBehaviour
    {
        /// <summary>
        /// The sides in the order of their neighbour bits: right, left, bottom, top.
        /// </summary>
        private static readonly RoadPointType[] Sides = { RoadPointType.Right, RoadPointType.Left, RoadPointType.Bottom, RoadPointType.Top };

        public float CellWidth = 3f;
        public float CellHeight = 3f;
        [Tooltip("Имя набора вида в RoadTypeData")]
        public string presetName;
        [Tooltip("Клетки дороги нового игрока")]
        public List<RoadPoint> InitPoints = new List<RoadPoint>();

        public readonly Dictionary<Vector2, RoadPoint> Points = new Dictionary<Vector2, RoadPoint>();
        /// <summary>
        /// Cells added while editing and not paid yet: CancelChanges removes them, ConfirmChanges keeps them.
        /// </summary>
        public readonly List<RoadPoint> UnconfirmedPoints = new List<RoadPoint>();
        [NonSerialized]
        public RoadPoint CurrentPoint;

        public bool EditMode
        {
            get { return UnconfirmedPoints.Count > 0; }
        }

        /// <summary>
        /// Until the player's road is loaded, the road holds its initial cells.
        /// </summary>
        private void OnEnable()
        {
            if (Points.Count == 0) Init(InitPoints);
        }

        /// <summary>
        /// Replaces the cells by copies of the given ones; the tags of the old cells are cleared.
        /// </summary>
        public void Init(IEnumerable<RoadPoint> _points)
        {
            foreach (var point in Points.Values)
            {
                DeleteTags(point);
            }
            Points.Clear();
            UnconfirmedPoints.Clear();
            foreach (var point in _points)
            {
                AddPoint(new RoadPoint(point.Point, this) { Type = point.Type, Locked = point.Locked });
            }
        }

        public void Init(Vector2[] _points)
        {
            Init(Array.ConvertAll(_points, _p => new RoadPoint(_p, this)));
        }

        public bool HavePoint(Vector2 _point)
        {
            return Points.ContainsKey(_point);
        }

        public void AddPoint(RoadPoint _point)
        {
            _point.Road = this;
            Points[_point.Point] = _point;
            SetTags(_point);
        }

        public void RemovePoint(RoadPoint _point)
        {
            Points.Remove(_point.Point);
            UnconfirmedPoints.Remove(_point);
        }

        private Vector2 Step(RoadPointType _side)
        {
            switch (_side)
            {
                case RoadPointType.Right: return new Vector2(CellWidth, 0f);
                case RoadPointType.Left: return new Vector2(-CellWidth, 0f);
                case RoadPointType.Bottom: return new Vector2(0f, -CellHeight);
                default: return new Vector2(0f, CellHeight);
            }
        }

        private int NeighbourCount(Vector2 _point)
        {
            int count = 0;
            foreach (var side in Sides)
            {
                if (HavePoint(_point + Step(side))) count++;
            }
            return count;
        }

        public bool HaveNeiberhoods(RoadPoint _point)
        {
            return NeighbourCount(_point.Point) > 0;
        }

        /// <summary>
        /// Whether the cell at _point links to its neighbour lying on its opposite side, i.e. to a cell that has it on
        /// its _side. A crossing links only along its road; a locked cell only from the sides its type has.
        /// </summary>
        protected bool CanConnect(Vector2 _point, RoadPointType _side)
        {
            RoadPoint other;
            if (!Points.TryGetValue(_point, out other))
                return false;
            var from = _side == RoadPointType.Right ? RoadPointType.Left : _side == RoadPointType.Left ? RoadPointType.Right
                : _side == RoadPointType.Bottom ? RoadPointType.Top : RoadPointType.Bottom;
            if (other.Type == RoadPointType.CrossLR)
                return (from & RoadPointType.LineLR) != 0;
            if (other.Type == RoadPointType.CrossTB)
                return (from & RoadPointType.LineUD) != 0;
            return !other.Locked || (other.Type & from) != 0;
        }

        /// <summary>
        /// The cell and the straight runs of cells going on from it to each side, each up to a fork or an end.
        /// </summary>
        public List<RoadPoint> GetLine(RoadPoint _point)
        {
            var line = new List<RoadPoint> { _point };
            foreach (var side in Sides)
            {
                for (var p = _point.Point + Step(side); HavePoint(p) && NeighbourCount(p) <= 2; p += Step(side))
                {
                    line.Add(Points[p]);
                }
            }
            return line;
        }

        /// <summary>
        /// Recomputes the cell types (a crossing that is no more a crossing gets its type back) and the look of the preset.
        /// </summary>
        public void ReBuild(bool _recalculate, RoadTypeSettings _settings = null)
        {
            if (_recalculate)
            {
                foreach (var point in Points.Values)
                {
                    if (!point.IsCross && !point.Locked && (int)point.Type > 15) point.Type = RoadPointType.None;
                }
                ReCalPointTypes();
            }
            var view = GetComponent<MeshRenderer>();
            if (view != null && _settings != null) view.sharedMaterial = _settings.roadMaterial;
        }

        protected virtual void ReCalPointTypes()
        {
            foreach (var point in Points.Values)
            {
                if (point.Locked || (int)point.Type > 15) continue;
                point.Type = RoadPointType.None;
                foreach (var side in Sides)
                {
                    if (CanConnect(point.Point + Step(side), side)) point.Type |= side;
                }
            }
        }

        /// <summary>
        /// Builds unconfirmed cells from the road cell nearest to CurrentPoint up to it, round the cells that can't be
        /// built on (RoadSearcher); a road with no cells gets CurrentPoint alone. Starts a frame later.
        /// </summary>
        public IEnumerator AutomaticBuild()
        {
            yield return null;
            var end = CurrentPoint;
            RoadPoint start = null;
            foreach (var point in Points.Values)
            {
                if (start == null || (point.Point - end.Point).sqrMagnitude < (start.Point - end.Point).sqrMagnitude) start = point;
            }
            var line = start == null ? new List<RoadPoint> { end } : new RoadSearcher(this, end).FindPath(start);
            foreach (var point in line)
            {
                if (HavePoint(point.Point)) continue;
                AddPoint(point);
                CheckCross(point);
                UnconfirmedPoints.Add(point);
            }
            ReBuild(true);
            RefreshFlags();
            UIRoadEditInterface.Instance.UpdateText(GetPrice());
        }

        /// <summary>
        /// Price of the unconfirmed cells; free unless the road says otherwise.
        /// </summary>
        protected virtual int GetPrice()
        {
            return 0;
        }

        /// <summary>
        /// Removes the line of CurrentPoint a frame later.
        /// </summary>
        public virtual IEnumerator Delete()
        {
            yield return null;
            foreach (var point in GetLine(CurrentPoint))
            {
                RemovePoint(point);
                DeleteTags(point);
            }
            ReBuild(true);
        }

        protected virtual void EditModeOn()
        {
        }

        protected virtual void EditModeOff()
        {
        }

        protected virtual void RefreshFlags()
        {
        }

        protected virtual void CheckCross(RoadPoint _point)
        {
        }

        public abstract void SetTags(RoadPoint _point);

        protected virtual void DeleteTags(RoadPoint _point)
        {
            foreach (var node in _point.GetPointNodes())
            {
                node.Tag = 0;
            }
        }

        /// <summary>
        /// Keeps the unconfirmed cells.
        /// </summary>
        public virtual void ConfirmChanges(bool forced = false)
        {
            UnconfirmedPoints.Clear();
        }

        /// <summary>
        /// Removes the unconfirmed cells.
        /// </summary>
        public virtual void CancelChanges()
        {
            foreach (var point in UnconfirmedPoints)
            {
                Points.Remove(point.Point);
                DeleteTags(point);
            }
            UnconfirmedPoints.Clear();
        }

        /// <summary>
        /// The cells under _key as [x, y, type, locked] each.
        /// </summary>
        public JsonObject Serialize(RoadPoint[] _points, string _key)
        {
            var list = new JsonArray();
            foreach (var point in _points)
            {
                list.Add(new JsonArray { point.Point.x, point.Point.y, (int)point.Type, point.Locked ? 1 : 0 });
            }
            return new JsonObject { { _key, list } };
        }

        /// <summary>
        /// The saved cells; InitPoints when nothing is saved.
        /// </summary>
        public void Deserialize(JsonObject _data, string _key)
        {
            var list = JSONHelper.Get(_data, _key, (JsonArray)null);
            if (list == null)
            {
                Init(InitPoints);
                return;
            }
            var points = new List<RoadPoint>();
            foreach (JsonArray p in list)
            {
                points.Add(new RoadPoint(new Vector2(p[0].Cast<float>(), p[1].Cast<float>()), this) { Type = (RoadPointType)p[2].Cast<int>(), Locked = p[3].Cast<int>() == 1 });
            }
            Init(points);
        }
    } // class RoadBase
} // namespace Mimenia.SDK.Road
