using System;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Exposes API used by internal part of the BusinessCore.
    /// </summary>
    public interface IInternalGroupGain : IGroupGain, IDisposable
    {
        /// <summary>
        /// Sets the reference gain.
        /// </summary>
        /// <param name="referenceGain">The reference gain.</param>
        void SetReferenceGain(double referenceGain);

        /// <summary>
        /// Sets the reference gain and reset offset value.
        /// </summary>
        /// <param name="referenceGain">The reference gain.</param>
        void SetReferenceGainAndResetOffset(double referenceGain);

        /// <summary>
        /// Sets the soft gain.
        /// </summary>
        /// <param name="softGain">The soft gain.</param>
        void SetSoftGain(double softGain);

        /// <summary>
        /// Sets the has a reference gain.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        void SetHasAReferenceGain(bool value);
    }
}
