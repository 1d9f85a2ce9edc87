namespace ValneZo.Enums
{
    /// <summary>What a zone of a <see cref="ValneZo.DataSegmentBar"/> writes on itself.</summary>
    public enum SegmentTextMode
    {
        None,
        Percent,
        Size
    }
}
