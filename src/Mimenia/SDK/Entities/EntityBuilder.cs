namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Стройка: работает над сущностью, которую строит.
    /// </summary>
    public class EntityBuilder : EntityProducer
    {
        /// <summary>
        /// What is being built.
        /// </summary>
        public EntityData Entity { get; set; }
    } // class EntityBuilder
} // namespace Mimenia.SDK.Entities
