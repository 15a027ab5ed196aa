using Mimenia.SDK.Entities;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// Окно, открытое для сущностей карты: их и ускоряет кнопка ускорения (UISpeedUpButton).
    /// </summary>
    public interface ITargetedWindow
    {
        EntityBase[] GetTargets();
    }
}
