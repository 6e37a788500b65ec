/*
 * Exposes amplitude, scan, index and depth axes together with a two-dimensional grid of amplitudes
 * and a matching grid of volume positions. It also offers a sensitivity index and a settable
 * refresh flag, and a parameterless event signals changes.
 */
using BaseUtil.Net.Data;
using Minoza.BusinessCore.Data;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    public interface ITotalFocusingMethodAim
    {
        event AimChanged AimChanged;

        IReadOnlyAxis AmplitudeAxis { get;  }

        IReadOnlyAxis ScanAxis { get; }

        IReadOnlyAxis IndexAxis { get; }

        IReadOnlyAxis DepthAxis { get; }

        int TotalPointQuantity { get; }

        double[,] Amplitudes { get; }

        VolumePosition[,] Positions { get; }

        double SensitivityIndex { get; }

        bool NeedToRefresh { get; set; }

    }

    public delegate void AimChanged();
}
