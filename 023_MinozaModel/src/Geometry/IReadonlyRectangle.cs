namespace Minoza.Model.Geometry
{
    /// <summary>
    /// Read-only view of an axis-aligned rectangle.
    /// </summary>
    public interface IReadonlyRectangle
    {
        double Left { get; }
        double Right { get; }
        double Top { get; }
        double Bottom { get; }
        double Width { get; }
        double Height { get; }
    }
}
