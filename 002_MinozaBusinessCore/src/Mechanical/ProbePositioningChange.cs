namespace Minoza.BusinessCore.Mechanical
{
    /// <summary>
    /// Defines the type of a "Value Property Changed" event raised by the probe's positioning object.
    /// </summary>
    /// <param name="sender">Probe positioning object.</param>
    /// <param name="propertyName">Property name (exactly corresponding to the corresponding acquisition axis name).</param>
    /// <param name="previousValue">Previous value in metric units.</param>
    public delegate void ProbePositioningChangedHandler(IProbePositioning sender, string propertyName, double previousValue);
}
