using System;

namespace Minoza.Model.Inspection
{
    /// <summary>
    /// The patch covering the whole inspection, with its axis names and its reference point.
    /// </summary>
    public interface IGlobalPatch : IPatch
    {
        event Action AxisReferenceChanged;

        event Action IsScanAxisHorizontalChanged;

        double MinimumAxisReference { get; }

        double MaximumAxisReference { get; }

        string PrimaryAxisName { get; set; }

        string SecondaryAxisName { get; set; }

        double PrimaryAxisReference { get; set; }

        double SecondaryAxisReference { get; set; }

        double AxisReferenceAngle { get; }

        bool IsScanAxisHorizontal { get; set; }
    }
}
