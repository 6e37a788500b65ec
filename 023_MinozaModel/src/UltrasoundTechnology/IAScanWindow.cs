using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Provides the A-scan window (span) settings of a PA context.
    /// </summary>
    public interface IAScanWindow
    {
        #region Events

        /// <summary>
        /// Occurs when start is changed and requires to show a warning about beam delays reset.
        /// </summary>
        event Action ShowBeamDelaysResetWarning;

        /// <summary>
        /// Occurs when the <see cref="ScaleFactor"/> is changed.
        /// </summary>
        event Action ScaleFactorChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the start of the range of values to record.
        /// In microseconds.
        /// </summary>
        INumericProperty<double> Start { get; }

        /// <summary>
        /// Gets the programmed start of the range of values to record.
        /// In microseconds.
        /// Can differ from <see cref="Start"/> when TdG is on.
        /// </summary>
        INumericProperty<double> ProgrammedStart { get; }

        /// <summary>
        /// Gets the delay to add to the Ascan start to move it in space.
        /// In microseconds.
        /// </summary>
        INumericProperty<double> Delay { get; }

        /// <summary>
        /// Gets a value indicating the synchronization source.
        /// </summary>
        IChoiceProperty<AScanSynchronizationType> SourceSynchronization { get; }

        /// <summary>
        /// Gets the range of the A-scan, in microseconds.
        /// </summary>
        INumericProperty<double> Range { get; }

        /// <summary>
        /// Gets the programmed range of the A-scan.
        /// Can differ from <see cref="Range"/> when TdG is on.
        /// </summary>
        INumericProperty<double> ProgrammedRange { get; }

        /// <summary>
        /// Gets the number of samples by A-scan point.
        /// Used to increase the A-scan resolution.
        /// </summary>
        INumericProperty<int> ScaleFactor { get; }

        /// <summary>
        /// Gets the A-scan effective digitizing frequency.
        /// </summary>
        int EffectiveDigitizingFrequency { get; }

        /// <summary>
        /// Gets the A-scan net digitizing frequency.
        /// </summary>
        int NetDigitizingFrequency { get; }

        /// <summary>
        /// Gets the effective digitizing period.
        /// In nanoseconds.
        /// </summary>
        int EffectiveDigitizingPeriod { get; }

        /// <summary>
        /// The effective digitizing period in meters (used for the angleCorretionReading).
        /// Save .NET to C++ transition by avoiding to multiply twice by 1E-9.
        /// </summary>
        double EffectiveDigitizingPeriodInMeters { get; }

        /// <summary>
        /// Gets the number of points present in the A-scan.
        /// </summary>
        int PointQuantity { get; }

        /// <summary>
        /// Gets the ultrasound correction type.
        /// </summary>
        IChoiceProperty<UltrasoundCorrectionType> UltrasoundCorrectionType { get; }

        /// <summary>
        /// Gets or sets the ultrasound unit type.
        /// </summary>
        IValueProperty<UltrasoundUnitType> UltrasoundUnitType { get; }

        /// <summary>
        /// The A-scan time resolution in micro seconds.
        /// </summary>
        double AscanTimeResolution { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the A-Scan window's half path start.
        /// </summary>
        /// <returns>The corresponding half path.</returns>
        double GetHalfPathStart();

        /// <summary>
        /// Gets the A-Scan window's half path range.
        /// </summary>
        /// <returns>The corresponding half path.</returns>
        double GetHalfPathRange();
        #endregion
    }
}
