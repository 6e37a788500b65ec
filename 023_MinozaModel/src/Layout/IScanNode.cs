using System;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// A layout area showing a scan.
    /// </summary>
    public interface IScanNode : IAreaNode, IDisposable
    {
        double RotationAngle { get; }

        bool Selected { get; }

        bool IsScanOfType<T>();

        T GetScanAsType<T>();
    }
}
