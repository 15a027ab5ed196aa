using Mimenia.SDK.Entities;

namespace Mimenia.SDK
{
    /// <summary>
    /// Население игрока: сумма значений "population" его построенных сущностей (жилых домов); стройки не считаются.
    /// </summary>
    public class Population
    {
        private readonly Player player;

        public Population(Player _player)
        {
            player = _player;
        }

        public int Value
        {
            get
            {
                int value = 0;
                foreach (EntityBase entity in player.Entities.GetEntities())
                {
                    if (!(entity is EntityBuilder)) value += entity.EntityData.GetValue("population", 0);
                }
                return value;
            }
        }

        /// <summary>
        /// The population of the current player.
        /// </summary>
        public static int GetValue()
        {
            return Player.Current.Population.Value;
        }
    } // class Population
} // namespace Mimenia.SDK
