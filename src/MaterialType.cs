/// <summary>
/// Shared materials kept by <see cref="Materials"/>; the value is the index in its list.
/// </summary>
public enum MaterialType
{
    Grayscale
}
