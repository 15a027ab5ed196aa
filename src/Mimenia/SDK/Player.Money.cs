namespace Mimenia.SDK
{
    public partial class Player
    {
        private PlayerValue lifeTimeValue;

        /// <summary>
        /// Покупки игрока и их проверка.
        /// </summary>
        public PlayerValue LifeTimeValue
        {
            get { return lifeTimeValue != null ? lifeTimeValue : (lifeTimeValue = GetComponent<PlayerValue>()); }
        }
    }
}
