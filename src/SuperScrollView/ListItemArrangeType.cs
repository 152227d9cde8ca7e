namespace SuperScrollView
{
    /// <summary>
    /// Item arrange type in list.
    /// </summary>
    public enum ListItemArrangeType
    {
        /// <summary>
        /// The vertical arrangements come first (0, 1) and the horizontal ones follow (2, 3).
        /// </summary>
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft,
    }
}
