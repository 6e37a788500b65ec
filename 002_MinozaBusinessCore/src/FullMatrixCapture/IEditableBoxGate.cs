using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    ///     Extract setup from a <see cref="IBoxGate" />
    /// </summary>
    public interface IEditableBoxGate : IBoxGate
    {
        /// <summary>
        ///     Is the gate enabled
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        ///     Gate threshold percentage [%]
        /// </summary>
        double Threshold { get; set; }

        /// <summary>
        ///     Minimum gate threshold percentage [%]
        /// </summary>
        double MinimumThreshold { get; }

        /// <summary>
        ///     Maximum gate threshold percentage [%]
        /// </summary>
        double MaximumThreshold { get; }

        /// <summary>
        ///     Beginning of depth range [mm]
        /// </summary>
        double DepthStart { get; set; }

        /// <summary>
        ///     Minimum gate depth start [mm]
        /// </summary>
        double MinimumDepthStart { get; }

        /// <summary>
        ///     Maximum gate depth start [mm]
        /// </summary>
        double MaximumDepthStart { get; }

        /// <summary>
        ///     End of depth range [mm]
        /// </summary>
        double DepthEnd { get; set; }

        /// <summary>
        ///     Minimum gate depth end [mm]
        /// </summary>
        double MinimumDepthEnd { get; }

        /// <summary>
        ///     Maximum gate depth end [mm]
        /// </summary>
        double MaximumDepthEnd { get; }

        /// <summary>
        ///     Index of start of range [mm]
        /// </summary>
        double IndexStart { get; set; }

        /// <summary>
        ///     Minimum index gate start [mm]
        /// </summary>
        double MinimumIndexStart { get; }

        /// <summary>
        ///     Maximum index gate start [mm]
        /// </summary>
        double MaximumIndexStart { get; }

        /// <summary>
        ///     Index of end of range [mm]
        /// </summary>
        double IndexEnd { get; set; }

        /// <summary>
        ///     Minimum index gate end [mm]
        /// </summary>
        double MinimumIndexEnd { get; }

        /// <summary>
        ///     Maximum index gate end [mm]
        /// </summary>
        double MaximumIndexEnd { get; }

        /// <summary>
        ///     Link depth start/end to ACScan start/end.
        /// </summary>
        bool BindIndexToZone { get; set; }

        /// <summary>
        ///     Extract setup from gate.
        /// </summary>
        /// <returns>Setup of gate.</returns>
        BoxGateSetup ExtractSetup();

        /// <summary>
        ///     Apply setup to the gate.
        /// </summary>
        /// <param name="setup">Setup of gate.</param>
        /// <param name="bindIndexToZone">Is the index of the gate defined relative to total focusing method computation zone ?</param>
        void ApplySetup(BoxGateSetup setup, bool bindIndexToZone);
    }
}
