using Minoza.Model.Data;

namespace Minoza.Model.Display.RayTracing
{
    /// <summary>
    /// One leg of a traced beam, running from a start to an end volume position.
    /// </summary>
    public interface IAScanLeg
    {
        VolumePosition Start { get; }
        VolumePosition End { get; }
    }
}
