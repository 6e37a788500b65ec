using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Amplitude accessor
    /// </summary>
    public interface IAScanAmplitudeAccessor : IEnumerable<float>, IRelativeAmplitudeAccessor
    {
        /// <summary>
        /// Gets the mod accessors per leg.
        /// </summary>
        IReadOnlyList<IRelativeAmplitudeAccessor> Legs { get; }
    }
}
