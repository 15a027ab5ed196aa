/*
 * Player-built road on the grid: it adds and removes cells, prices and confirms or cancels edits,
 * sets pathfinding node tags, and handles road cells that overlap footpath cells of Path.Instance.
 * New cells stay in UnconfirmedPoints until ConfirmChanges charges for them or CancelChanges
 * undoes them. Footpath cells deleted under new road are held in PathInside so that a cancel can
 * put them back. Cell shapes come from ReCalPointTypes as a four-bit neighbour mask, and saving
 * goes through PlayerData under the "roadPoints" key. Static lookups rely on Instance, which Awake
 * sets.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using Mimenia.SDK.GUI;
using System.Linq;
using UnityEngine.Events;
using System.Collections;

namespace Mimenia.SDK.Road
{
    [ExecuteInEditMode]
    public class TheRoad : RoadBase
    {
        public static TheRoad Instance;

        public RoadFlag[] Flags;
        public BubbleGroup DeleteButton;

        [HideInInspector]
        public List<RoadPoint> PathInside = new List<RoadPoint>();

        /// <summary>
        /// Dead ends: cells with exactly one of their four side neighbours on the road. Lone cells
        /// (none) and cells in a line, corner or junction (two or more) are left out.
        /// </summary>
        public List<RoadPoint> EndPoints
        {
            get
            {
                var endPoints = new List<RoadPoint>();
                foreach (var point in Points.Values)
                {
                    var count = 0;
                    if (HavePoint(point.Point + new Vector2(CellWidth, 0f))) { count++; }
                    if (HavePoint(point.Point + new Vector2(-CellWidth, 0f))) { count++; }
                    if (HavePoint(point.Point + new Vector2(0f, -CellHeight))) { count++; }
                    if (HavePoint(point.Point + new Vector2(0f, CellHeight))) { count++; }
                    if (count == 1)
                    {
                        endPoints.Add(point);
                    }
                }
                return endPoints;
            }
        }

        /// <summary>
        /// Created on first read, so callers never get null. AddToSidewalk fills it and DeleteTags
        /// removes from it.
        /// </summary>
        List<GraphNode> _sidewalkNodes;
        public List<GraphNode> SidewalkNodes
        {
            get
            {
                if (_sidewalkNodes == null)
                {
                    _sidewalkNodes = new List<GraphNode>();
                }

                return _sidewalkNodes;
            }
            set
            {
                _sidewalkNodes = value;
            }
        }


        private void Awake()
        {
            Instance = this;
            // Registers the save and load handlers under the "roadPoints" key, before the player loads in its Start.
            PlayerData.SerializationSubscribe<JsonObject>("roadPoints", Serialize, Deserialize);            
        }


        /// <summary>
        /// Hides the delete button unless the mouse ray, cast up to 500 units against the clickable
        /// layer, hits its first bubble's transform. A miss and a hit on anything else both hide
        /// it.
        /// </summary>
        void PreClick()
        {
            var ray = GameCamera.Instance.Camera.MouseRay();
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit, 500f, (int)LayersManager.clickable)
            || hit.transform != DeleteButton.bubbles[0].transform)
            {
                DeleteButton.gameObject.SetActive(false);
            }
        }
        void MapClick(Transform obj)
        {
        }

        /// <summary>
        /// Map-click handler while editing: the screen point becomes a grid cell, and a free,
        /// available cell becomes CurrentPoint and is built by AutomaticBuild. It only receives
        /// clicks between EditModeOn and EditModeOff, which subscribe and unsubscribe it.
        /// </summary>
        public void MapClickEdit(Vector2 _screenPoint)
        {
            var point = new RoadPoint(GameCamera.PointScreen2World(_screenPoint), this);
            {
                if (point.IsAvailible() && !HavePoint(point.Point))
                {
                    CurrentPoint = point;
                    StartCoroutine(AutomaticBuild());
                }
            }
        }

        /// <summary>
        /// Each unconfirmed cell costs the pack price; for example, 4 cells at 25 give 100.
        /// </summary>
        protected override int GetPrice()
        {
            return UnconfirmedPoints.Count * RoadBuilder.Pack.price;
        }

        /// <summary>
        /// найти ближайшую точку на дороге (не координаты пересечения дорог, а ближайшие точки дороги из сетки)
        /// </summary>
        public static Vector3 GetNearestRoadPoint(GraphNode _node)
        {
            return GetNearestRoadPoint((Vector3)_node.position);
        }

        /// <summary>
        /// Returns the given point itself when the road has no cells.
        /// </summary>
        public static Vector3 GetNearestRoadPoint(Vector3 _point)
        {
            RoadPoint _nearPoint = GetNearestRoad(_point);
            return _nearPoint == null ? _point : _nearPoint.PointToWorld3D;
        }

        public static RoadPoint GetNearestRoad(GraphNode _node)
        {
            return GetNearestRoad((Vector3)_node.position);
        }
        /// <summary>
        /// Compares squared distances in the XZ plane, which keeps the same order as real distances
        /// without a square root. Returns null when Instance has no cells. On a tie, the first cell
        /// met in Points wins because the test is strictly less-than.
        /// </summary>
        public static RoadPoint GetNearestRoad(Vector3 _point)
        {
            Vector2 pos = _point.xz();
            RoadPoint nearPoint = null;
            float minLength = float.MaxValue;

            foreach (var point in Instance.Points.Values)
            {
                float length = (point.PointToWorld - pos).sqrMagnitude;
                if(length < minLength)
                {
                    nearPoint = point;
                    minLength = length;
                }
            }
            return nearPoint;
        }

        /// <summary>
        /// This overload always goes through the automatic build.
        /// </summary>
        public void AddPoint(Vector3 worldPoint)
        {
            AddPoint(new RoadPoint(worldPoint, this));
        }

        /// <summary>
        /// Does nothing for an unavailable or occupied cell. Otherwise the cell becomes
        /// CurrentPoint and is either handed to AutomaticBuild or, when _automaticBuild is false,
        /// added at once: footpath overlaps are resolved, the cell is recorded as unconfirmed, the
        /// road and flags are rebuilt, and the shown price is updated. The price is read after the
        /// cell joins UnconfirmedPoints, so it includes that cell.
        /// </summary>
        public void AddPoint(RoadPoint roadPoint, bool _automaticBuild = true)
        {
            if (roadPoint.IsAvailible() && !HavePoint(roadPoint.Point))
            {
                CurrentPoint = roadPoint;
                if (_automaticBuild)
                {
                    StartCoroutine(AutomaticBuild());
                }
                else
                {
                    base.AddPoint(roadPoint);
                    CheckCross(roadPoint);
                    UnconfirmedPoints.Add(roadPoint);
                    ReBuild(true);
                    RefreshFlags();
                    UIRoadEditInterface.Instance.UpdateText(GetPrice());
                }

                // This runs after CurrentPoint is set, because EditModeOn does nothing while
                // CurrentPoint is null.
                if (!EditMode)
                {
                    EditModeOn();
                }
            }
        }

        /// <summary>
        /// Waits one frame, then deletes the line that GetLine returns for CurrentPoint.
        /// </summary>
        public override IEnumerator Delete()
        {
            yield return null;
            Delete(GetLine(CurrentPoint));
        }

        /// <summary>
        /// Removes each cell and clears its tags, then rebuilds the road once, and the footpath too
        /// if one exists.
        /// </summary>
        public void Delete(IEnumerable<RoadPoint> roadPoints)
        {
            foreach (var roadPoint in roadPoints)
            {
                RemovePoint(roadPoint);
                DeleteTags(roadPoint);
            }
            ReBuild(true);
            if (Path.Instance != null)
            {
                Path.Instance.ReBuild(true);
            }            
        }

        /// <summary>
        /// Resets the road to InitPoints. Tags are cleared only on cells whose position is not
        /// among InitPoints, so the starting cells keep theirs, and Init then replaces the cell
        /// set.
        /// </summary>
        public void DeleteAll()
        {
            CurrentPoint = null;

            foreach (var point in Points.Values)
            {
                if (!InitPoints.Exists(_initPoint => _initPoint.Point == point.Point))
                {
                    DeleteTags(point);
                }
            }
            Init(InitPoints);
            ReBuild(true);
        }

        /// <summary>
        /// Binds the edit panel's buttons. The confirm lambda calls ConfirmChanges without forced,
        /// so pressing it goes through payment.
        /// </summary>
        protected override void EditModeOn()
        {                        
            if (CurrentPoint != null)
            {
                WindowBackground.Instance.MapClick += MapClickEdit;
                UIRoadEditInterface.Instance.Open(false);
                UIRoadEditInterface.Instance.Init(() =>
                {
                    ConfirmChanges();
                },
                CancelChanges);
            }
        }

        /// <summary>
        /// Besides undoing EditModeOn, this hides every flag and empties PathInside, so anything
        /// that needs PathInside must run before this call.
        /// </summary>
        protected override void EditModeOff()
        {            
            UIRoadEditInterface.Instance.Close();

            WindowBackground.Instance.MapClick -= MapClickEdit;

            foreach (var flag in Flags)
            {
                flag.gameObject.SetActive(false);
            }

            PathInside.Clear();
        }

        /// <summary>
        /// If CurrentPoint has neighbours, only the first flag is shown, centred. Otherwise every
        /// flag is shown at its default place. Flags needs at least two entries.
        /// </summary>
        protected override void RefreshFlags()
        {
            if (HaveNeiberhoods(CurrentPoint))
            {
                Flags[0].MoveToCenter();
                Flags[0].gameObject.SetActive(true);
                Flags[1].gameObject.SetActive(false);
            }
            else
            {
                foreach (var flag in Flags)
                {
                    flag.gameObject.SetActive(true);
                    flag.MoveToDefault();
                }
            }
        }


        /// <summary>
        /// For each footpath cell where NodesContainPoint reports true, both cells are marked as
        /// crossings. The footpath cell is also queued in PathInside when its first node is node 4
        /// of the road cell. It is also queued when its first node is node 1, 7, 3 or 5 and the
        /// road has a cell to the left, right, below or above respectively. Nothing happens without
        /// a Path instance.
        /// </summary>
        protected override void CheckCross(RoadPoint roadPoint)
        {
            if (Path.Instance != null)
            {
                foreach (var point in Path.Instance.Points.Values)
                {
                    if (roadPoint.NodesContainPoint(point))
                    {
                        var _ind = point.GetPointNodes().First().NodeIndex;
                        if (_ind == roadPoint.GetPointNodes()[4].NodeIndex)
                        {
                            PathInside.Add(point);
                        }
                        if (HavePoint(roadPoint.Point + new Vector2(-CellWidth, 0f)) && _ind == roadPoint.GetPointNodes()[1].NodeIndex)
                        {
                            PathInside.Add(point);
                        }
                        if (HavePoint(roadPoint.Point + new Vector2(CellWidth, 0f)) && _ind == roadPoint.GetPointNodes()[7].NodeIndex)
                        {
                            PathInside.Add(point);
                        }
                        if (HavePoint(roadPoint.Point + new Vector2(0f, -CellHeight)) && _ind == roadPoint.GetPointNodes()[3].NodeIndex)
                        {
                            PathInside.Add(point);
                        }
                        if (HavePoint(roadPoint.Point + new Vector2(0f, CellHeight)) && _ind == roadPoint.GetPointNodes()[5].NodeIndex)
                        {
                            PathInside.Add(point);
                        }

                        point.IsCross = true;
                        roadPoint.IsCross = true;
                    }

                }

                // PathInside keeps growing over one edit session, so every call passes the whole
                // list gathered so far.
                Path.Instance.Delete(PathInside.ToArray(), true);
            }
        }

        /// <summary>
        /// Builds each cell's type as a bit mask of the sides it can connect on: right 1, left 2,
        /// bottom 4, top 8. A cell joined right and up gets 1 + 8 = 9. Locked cells and types above
        /// 15, outside the four-bit range, keep their type.
        /// </summary>
        protected override void ReCalPointTypes()
        {
            foreach (var point in Points.Values)
            {
                if (!point.Locked && (int)point.Type <= 15)
                {
                    point.Type = RoadPointType.None;
                    if (CanConnect(point.Point + new Vector2(CellWidth, 0f), RoadPointType.Right))
                    {
                        point.Type += 1;
                    }
                    if (CanConnect(point.Point + new Vector2(-CellWidth, 0f), RoadPointType.Left))
                    {
                        point.Type += 2;
                    }
                    if (CanConnect(point.Point + new Vector2(0f, -CellHeight), RoadPointType.Bottom))
                    {
                        point.Type += 4;
                    }
                    if (CanConnect(point.Point + new Vector2(0f, CellHeight), RoadPointType.Top))
                    {
                        point.Type += 8;
                    }

                    // A crossing on a horizontal line, a horizontal single-ended cell or an
                    // unconnected cell becomes CrossLR; a vertical one becomes CrossTB. Corners
                    // and junctions keep their mask.
                    if (point.IsCross)
                    {
                        if (point.Type == RoadPointType.LineLR || point.Type == RoadPointType.Left ||
                            point.Type == RoadPointType.Right || point.Type == 0)
                        {
                            point.Type = RoadPointType.CrossLR;
                        }
                        if (point.Type == RoadPointType.LineUD || point.Type == RoadPointType.Bottom ||
                            point.Type == RoadPointType.Top)
                        {
                            point.Type = RoadPointType.CrossTB;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tags the node 2 unless it already has tag 3, and records it once in SidewalkNodes.
        /// </summary>
        void AddToSidewalk(GraphNode node)
        {            
            if (node.Tag != 3)
            {
                node.Tag = 2;
            }
            if (!SidewalkNodes.Contains(node))
            {
                SidewalkNodes.Add(node);
            }
        }

        /// <summary>
        /// Sets tag 1 on every node of the cell, overwriting any earlier tag.
        /// </summary>
        public override void SetTags(RoadPoint pPoint)
        {
            var nodes = pPoint.GetPointNodes();
            foreach (var node in nodes)
            {
                node.Tag = 1;
            }
        }

        /// <summary>
        /// Also drops each of the removed cell's nodes from SidewalkNodes.
        /// </summary>
        protected override void DeleteTags(RoadPoint roadPoint)
        {
            var nodes = roadPoint.GetPointNodes();
            foreach (var node in nodes)
            {
                if (SidewalkNodes.Contains(node))
                {
                    SidewalkNodes.Remove(node);
                }
                // Clears to tag 0, then marks any footpath still covered by this cell with tag 3.
                node.Tag = 0;
            }

            if (Path.Instance != null)
            {
                foreach (var point in Path.Instance.Points.Values)
                {
                    if(roadPoint.NodesContainPoint(point))
                    {
                        // Only the first node of each overlapping footpath cell gets tag 3.
                        point.GetPointNodes().First().Tag = 3;
                    }
                }
            }
        }

        /// <summary>
        /// This can only clear crossing flags: a marked cell stays marked while some footpath cell
        /// still overlaps it, and unmarked cells are not checked. The rebuild and re-tagging with 1
        /// run even without a Path instance.
        /// </summary>
        public void RefreshCrosses()
        {
            if (Path.Instance != null)
            {
                foreach (var point in Points.Values)
                {
                    if (point.IsCross)
                    {
                        bool temp = false;
                        foreach (var p2 in Path.Instance.Points.Values)
                        {
                            if (point.NodesContainPoint(p2))
                            {
                                temp = true;
                                break;
                            }
                        }
                        point.IsCross = temp;
                    }
                }
            }
            ReBuild(true);

            foreach (var point in Points.Values)
            {
                SetTags(point);
            }
        }

        /// <summary>
        /// Charges for the unconfirmed cells unless forced. TakeMoney receives a callback that
        /// re-enters with forced true, so that call skips the charge, and it receives CancelChanges
        /// as the alternative. On success, the base class confirms and edit mode ends.
        /// </summary>
        public override void ConfirmChanges(bool forced = false)
        {
            if (forced || RoadBuilder.TakeMoney(UnconfirmedPoints.Count, () => { ConfirmChanges(true); }, CancelChanges))
            {
                base.ConfirmChanges();
                EditModeOff();
            }
        }
        /// <summary>
        /// Restores the footpath cells deleted under the new road; this must happen before
        /// EditModeOff empties PathInside. Path.Instance is not checked inside the loop because
        /// CheckCross only fills PathInside when Path.Instance exists.
        /// </summary>
        public override void CancelChanges()
        {
          base.CancelChanges();

            foreach(var point in PathInside)
            {
                ((RoadBase)Path.Instance).AddPoint(point);
                // A restored footpath cell is marked as a crossing again if any road cell still
                // overlaps it.
                foreach(var road in Points.Values)
                {
                    if(road.NodesContainPoint(point))
                    {
                        point.IsCross = true;
                        break;
                    }
                }
            }

            if (Path.Instance != null)
            {
                Path.Instance.ReBuild(true);
            }
            EditModeOff();
            ReBuild(true);
        }

        #region SaveLoad
        /// <summary>
        /// Saves only confirmed cells; unconfirmed ones are removed from the copy, so a reload
        /// never brings back an edit that was not paid for.
        /// </summary>
        public JsonObject Serialize(Player player)
        {
            List<RoadPoint> serRoadPoints = Points.Values.ToList();
            foreach (var point in UnconfirmedPoints)
            {
                serRoadPoints.Remove(point);
            }
            return Serialize(serRoadPoints.ToArray(), "roadPoints");
        }

        public void Deserialize(Player player, JsonObject _data)
        {
            Deserialize(_data, "roadPoints");

            // After loading, restores road tags and the crossing flags on footpaths and on the road over them.
            foreach (var roadPoint in Points.Values)
            {
                SetTags(roadPoint);
                if (Path.Instance != null)
                {
                    foreach (var path in Path.Instance.Points.Values)
                    {
                        if (roadPoint.NodesContainPoint(path))
                        {
                            path.IsCross = true;
                            roadPoint.IsCross = true;
                        }
                    }

                }

            }
            // Both the road and the footpath are rebuilt once, after every cell has been
            // processed.
            ReBuild(true);
            if (Path.Instance != null)
            {
                Path.Instance.ReBuild(true);
            }
        }
        #endregion

    }
}
