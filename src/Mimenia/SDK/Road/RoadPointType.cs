namespace Mimenia.SDK.Road
{
    /// <summary>
    /// The shape of a road cell: bits of its linked neighbours (1 right, 2 left, 4 bottom, 8 top),
    /// so values 0-15 cover every line, corner, fork and cross; the types above 15 are crossings.
    /// </summary>
    public enum RoadPointType
    {
        None = 0,
        Right = 1,
        Left = 2,
        LineLR = Right | Left,
        Bottom = 4,
        Top = 8,
        LineUD = Bottom | Top,
        CrossLR = 16,
        CrossTB = 17,
    } // enum RoadPointType
} // namespace Mimenia.SDK.Road
