namespace Minoza.Model.Layout
{
    /// <summary>
    /// The way the values of a display axis run.
    /// </summary>
    public enum Direction
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop,
    }
}
