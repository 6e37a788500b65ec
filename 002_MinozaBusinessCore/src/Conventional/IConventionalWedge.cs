using Minoza.Model.UltrasoundTechnology;
using System;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// A conventional wedge
    /// </summary>
    public interface IConventionalWedge : IWedge, IGeometricObject, IEquatable<IConventionalWedge>
    {
        /// <summary>
        /// Wedge angle
        /// </summary>
        double WedgeAngle { get; }

        /// <summary>
        /// Inset
        /// </summary>
        double Inset { get; }

        /// <summary>
        /// Delay
        /// </summary>
        double Delay { get; }

        /// <summary>
        /// Type of wave
        /// </summary>
        WaveType WaveType { get; }

        /// <summary>
        /// <c>true</c> if this wedge should be always centered at zero
        /// </summary>
        bool IsCenteredAtZero { get; }

        /// <summary>
        /// Wedge depth offset from theoretical position
        /// </summary>
        IConventionalWedgeOffset Offset { get; }

        /// <summary>
        /// <c>true</c> if this is an unknown wedge
        /// </summary>
        bool IsUnknown { get; }

        /// <summary>
        /// Assigns default values
        /// </summary>
        void SetDefaultValues();
    }
}
