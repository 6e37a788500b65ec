namespace Minoza.Model.Layout
{
    /// <summary>
    /// A display layout: the views shown together on the screen.
    /// </summary>
    public interface ILayout
    {
    }
}
