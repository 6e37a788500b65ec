using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Represent the amplitude vector of an AScan for a given envelope.
    /// THis is already the primary data when viewing on a displayed Ascan.
    /// Right now, this accessor will only include the point between the active gate.
    /// </summary>
    public interface IAScanAmplitudeAccessor : IRelativeAmplitudeAccessor
    {
        /// <summary>
        /// Get the same gate amplitudes but by Leg (each point belong to a leg).
        /// Attention:  If the amplitude accessors are meant for Halfpath Ascan view
        ///             Then, there will be one leg only since there are no volumetric in halfpath Ascan.
        /// </summary>
        IReadOnlyList<IRelativeAmplitudeAccessor> Legs { get; }
    }
}
