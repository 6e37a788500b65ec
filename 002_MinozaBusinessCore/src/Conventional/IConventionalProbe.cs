using System;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// A conventional probe element
    /// </summary>
    public interface IConventionalProbe : IProbe, IEquatable<IConventionalProbe>
    {
        /// <summary>
        /// Transducer
        /// </summary>
        IConventionalTransducer Pulser { get; }

        /// <summary>
        /// Wedge
        /// </summary>
        IConventionalWedge Wedge { get; }
    }
}
