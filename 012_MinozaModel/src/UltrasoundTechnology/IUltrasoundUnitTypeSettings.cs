/*
 * Ultrasound unit settings: an observable unit type and color, a choice of correction type, a
 * settable unit type, and separate unit converters for the A-scan window, readings, depth cursor
 * and sizing.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology
{
    using UltrasoundFoundation;
    using Value = BaseUtil.Net.Value.Presentation.Color;

    internal interface IUltrasoundUnitTypeSettings
    {
        IObservableValue<UnitType> UnitType { get; }

        IChoiceProperty<UltrasoundCorrectionType> UltrasoundCorrectionType { get; }

        IValueProperty<UltrasoundUnitType> UltrasoundUnitType { get; }

        /// <summary>
        /// Value here is the alias for the presentation Color type, not a numeric value.
        /// </summary>
        IObservableValue<Value> UnitColor { get; }

        IUnitConverter<double> AscanWindowUnitConverter { get; }

        IUnitConverter<double> ReadingUnitConverter { get; }

        IUnitConverter<double> DepthCursorUnitConverter { get; }

        IUnitConverter<double> SizingUnitConverter { get; }

        double ContextRefractedAngle { get; set; }

        /// <summary>
        /// The factor is requested for a destination unit together with its path and angle
        /// corrections.
        /// </summary>
        double GetUnitConverterConversionFactor(UnitType destinationUnit, UltrasoundFoundation.PathCorrectionType destinationPathCorrection, UltrasoundFoundation.AngleCorrectionType destinationAngleCorrection);
    }
}
