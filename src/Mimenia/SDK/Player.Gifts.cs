using Mimenia.SDK.Tools;

namespace Mimenia.SDK
{
    public partial class Player
    {
        /// <summary>
        /// Subscribed with the type's statics, so it runs before the other OnSaved listeners.
        /// </summary>
        private static readonly bool saveDayTracked = TrackSaveDay();

        private int saveDay = -1, previousSaveDay = -1;

        /// <summary>
        /// True while this player's save (OnSaved) is the first of a new day (by Clocks); the first save
        /// of a session counts as one.
        /// </summary>
        public bool IsDateChangedNow
        {
            get { return saveDay != previousSaveDay; }
        }

        private static bool TrackSaveDay()
        {
            OnSaved += _player =>
            {
                _player.previousSaveDay = _player.saveDay;
                _player.saveDay = Clocks.time / 86400;
            };
            return true;
        }
    }
}
