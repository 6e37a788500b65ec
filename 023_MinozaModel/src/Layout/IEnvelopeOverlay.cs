namespace Minoza.Model.Layout
{
    /// <summary>
    /// The envelope of the signal drawn over a view.
    /// </summary>
    public interface IEnvelopeOverlay
    {
    }
}
