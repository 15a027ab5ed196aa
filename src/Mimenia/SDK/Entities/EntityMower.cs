namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Газонокосильщик на открываемой зоне: работает, пока идёт её таймер, и уходит с его концом.
    /// Не сохраняется.
    /// </summary>
    public class EntityMower : EntityBase
    {
        public Area Area;

        protected override void Init()
        {
            IsTemporary = true;
            Area.OnTimerEnd += OnTimerEnd;
        }

        private void OnDestroy()
        {
            Area.OnTimerEnd -= OnTimerEnd;
        }

        private void OnTimerEnd(Area _area)
        {
            if (_area == Area) Destroy();
        }
    } // class EntityMower
} // namespace Mimenia.SDK.Entities
