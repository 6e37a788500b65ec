using System;

namespace Minoza.Model.Display
{
    /// <summary>
    /// Reports whether the TOFD visualization is active, and declares an event for changes of beam
    /// spread.
    /// </summary>
    public interface ITimeOfFlightDiffractionVisualization
    {
        event EventHandler BeamSpreadChanged;

        bool IsActive { get; }
    }
}
