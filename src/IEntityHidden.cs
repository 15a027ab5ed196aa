/// <summary>
/// Implemented by map objects that can be forced hidden.
/// </summary>
public interface IEntityHidden {
    /// <summary>
    ///     Состояние принудительно скрытого объекта. Переключается через SerialView и отображает на карте соответствующее состояние
    /// </summary>
    bool IsForcedHidden { get; set; }
}
