using UnityEngine;

namespace Mimenia.SDK.Road
{
    /// <summary>
    /// Пешеходные дорожки: дорога из клеток в узел сетки, строится флагами PathFlag бесплатно. Её узлы помечены 3,
    /// кроме узлов дороги (1); клетка под дорогой - переход.
    /// </summary>
    public class Path : RoadBase
    {
        public static Path Instance;

        public PathFlag[] Flags = new PathFlag[0];

        private void Awake()
        {
            Instance = this;
            // Subscribed before the player loads in its Start. Loaded before the entities and the road ("roadPoints"), which marks its crossings on the loaded paths.
            PlayerData.SerializationSubscribe<JsonObject>("pathPoints", _player =>
            {
                var saved = new System.Collections.Generic.List<RoadPoint>(Points.Values);
                saved.RemoveAll(UnconfirmedPoints.Contains);
                return Serialize(saved.ToArray(), "pathPoints");
            }, (_player, _data) =>
            {
                Deserialize(_data, "pathPoints");
                ReBuild(true);
            }, true);
        }

        public void AddPoint(RoadPoint _point, bool _automaticBuild = true)
        {
            if (!_point.IsAvailible() || HavePoint(_point.Point))
                return;
            CurrentPoint = _point;
            if (!EditMode)
                EditModeOn();
            if (_automaticBuild)
            {
                StartCoroutine(AutomaticBuild());
                return;
            }
            base.AddPoint(_point);
            CheckCross(_point);
            UnconfirmedPoints.Add(_point);
            ReBuild(true);
            RefreshFlags();
        }

        /// <summary>
        /// Removes the cells; _rebuild recomputes the types of the rest.
        /// </summary>
        public void Delete(System.Collections.Generic.IEnumerable<RoadPoint> _points, bool _rebuild)
        {
            foreach (var point in _points)
            {
                RemovePoint(point);
                DeleteTags(point);
            }
            if (_rebuild) ReBuild(true);
        }

        /// <summary>
        /// A footpath cell on a road cell makes both a crossing.
        /// </summary>
        protected override void CheckCross(RoadPoint _point)
        {
            if (TheRoad.Instance == null) return;
            foreach (var road in TheRoad.Instance.Points.Values)
            {
                if (!road.NodesContainPoint(_point)) continue;
                road.IsCross = true;
                _point.IsCross = true;
            }
            TheRoad.Instance.ReBuild(true);
        }

        protected override void EditModeOn()
        {
            UIRoadEditInterface.Instance.Open(false);
            UIRoadEditInterface.Instance.Init(() => ConfirmChanges(), CancelChanges);
        }

        protected override void EditModeOff()
        {
            UIRoadEditInterface.Instance.Close();
            foreach (var flag in Flags) flag.gameObject.SetActive(false);
        }

        protected override void RefreshFlags()
        {
            foreach (var flag in Flags)
            {
                flag.gameObject.SetActive(true);
                flag.MoveToDefault();
            }
        }

        public override void SetTags(RoadPoint _point)
        {
            foreach (var node in _point.GetPointNodes())
            {
                if (node.Tag != 1) node.Tag = 3;
            }
        }

        /// <summary>
        /// Clears only the footpath's own tags, so a road over it keeps its tags.
        /// </summary>
        protected override void DeleteTags(RoadPoint _point)
        {
            foreach (var node in _point.GetPointNodes())
            {
                if (node.Tag == 3) node.Tag = 0;
            }
        }

        public override void ConfirmChanges(bool forced = false)
        {
            base.ConfirmChanges();
            EditModeOff();
        }

        public override void CancelChanges()
        {
            base.CancelChanges();
            EditModeOff();
            ReBuild(true);
            if (TheRoad.Instance != null) TheRoad.Instance.RefreshCrosses();
        }
    } // class Path
} // namespace Mimenia.SDK.Road
