namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Поле: производитель, чья работа может закончиться сразу (урожай ждёт сбора).
    /// </summary>
    public class EntityFarm : EntityProducer
    {
    }
}
