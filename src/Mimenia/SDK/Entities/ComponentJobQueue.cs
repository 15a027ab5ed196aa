namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Очередь работ производства: рецепты, идущие по часам, и готовый продукт, ждущий сбора.
    /// </summary>
    public class ComponentJobQueue : ComponentBase<ComponentJobQueueSettings, ComponentJobQueueData>
    {
        public override string NameShort() { return "JOBS"; }
        public override string NameFull() { return "Job Queue"; }
    } // class ComponentJobQueue
} // namespace Mimenia.SDK.Entities
