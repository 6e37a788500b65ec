using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology.Sizing;
using System;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Provides access to the context details in the Optimus context.
    /// </summary>
    public interface IContext
    {
        #region Events

        /// <summary>
        /// Occurs when <see cref="BeamDelay"/> is changed.
        /// </summary>
        event Action BeamDelayChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the context ID. The context id is determined by resulutions.
        /// </summary>
        uint ID { get; }

        /// <summary>
        /// Gets or sets the beam delay, in µs.
        /// </summary>
        double BeamDelay { get; set; }

        /// <summary>
        /// Gets the minimum beam delay value.
        /// 
        /// This value is retrieved from the UT Library DLL during the material's initialization.
        /// Note this value cannot be configured by the user.
        /// </summary>
        double BeamDelayMinimum { get; }

        /// <summary>
        /// Gets the maximum beam delay value.
        /// </summary>
        double BeamDelayMaximum { get; }

        /// <summary>
        /// Gets or sets the gain offset.
        /// </summary>
        double GainOffset { get; set; }

        /// <summary>
        /// Gets the minimum gain offset value.
        /// </summary>
        double GainOffsetMinimum { get; }

        /// <summary>
        /// Gets the maximum gain offset value.
        /// </summary>
        double GainOffsetMaximum { get; }

        /// <summary>
        /// Two point vertical axis minimum (user's choice).
        /// </summary>
        double StartInDisplayUnit { get; }

        /// <summary>
        /// Gets the context beam positioning.
        /// </summary>
        IBeamPositioning BeamPositioning { get; }

        /// <summary>
        /// Gets the context's read-only TCG.
        /// </summary>
        IReadonlyTcg TimeCorrectedGainCurve { get; }

        /// <summary>
        /// Gets the context distance amplitude correction.
        /// </summary>
        IReadOnlySizingCurve DistanceAmplitudeCorrection { get; }

        /// <summary>
        /// Gets the context distance gain size.
        /// </summary>
        IReadOnlySizingCurve DistanceGainSizing { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a context <see cref="IContextAscanWindow"/>.
        /// </summary>
        /// <returns><see cref="IContextAscanWindow"/> constructed for the current <see cref="IContext"/>.</returns>
        IContextAscanWindow CreateContextAscanWindow();

        #endregion
    }
}
