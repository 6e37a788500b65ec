using BaseUtil.Net.Value.Presentation;
using System.Collections.Generic;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Represents a pipe part.
    /// </summary>
    public interface IPipe
    {
        /// <summary>
        /// The pipe thickness in millimeters.
        /// (Thickness is stored internally in meters, so converting this value in milimeters may return a value having many decimals.)
        /// </summary>
        double ThicknessInMillimeter { get; }

        /// <summary>
        /// Gets or sets the pipe outer diameter.
        /// </summary>
        INumericProperty<double> OuterDiameter { get; }

        /// <summary>
        /// Gets or sets the pipe thickness.
        /// </summary>
        INumericProperty<double> Thickness { get; }

        /// <summary>
        /// Gets or sets the pipe length.
        /// </summary>
        INumericProperty<double> Length { get; }

        /// <summary>
        /// Gets or sets the pipe angular opening.
        /// </summary>
        INumericProperty<double> AngularOpening { get; }

        /// <summary>
        /// Useful if part contains a weld and is set in DSP mode.
        /// <para>
        /// Circumferential use only.
        /// </para>
        /// <para>
        /// Axial: Represents the length of the axial pipe, same as Length. For channel calculation.
        /// </para>
        /// <para>
        /// Circumferential: Represents the length of the circumferential pipe, that is where the weld is, opposed to weld starts and ends. The pipe remains. For channel calculation.
        /// </para>
        /// </summary>
        INumericProperty<double> AngularOpeningCircumference { get; }

        /// <summary>
        /// Gets or sets the scan orientation.
        /// </summary>
        IChoiceProperty<ScanOrientation> ScanOrientation { get; }

        /// <summary>
        /// Gets a Boolean value indicating whether the pipe has a weld.
        /// </summary>
        IValueProperty<bool> HasWeld { get; }

        /// <summary>
        /// Gets a value indicating the pipe weld.
        /// </summary>
        IValueProperty<IWeld> Weld { get; }

        /// <summary>
        /// Gets a Boolean value indicating wether the specimen has a counterbore.
        /// </summary>
        IValueProperty<bool> HasCounterbore { get; }

        /// <summary>
        /// The pipe counterbores.
        /// </summary>
        IReadOnlyDictionary<CounterboreType, ICounterbore> Counterbores { get; }
    }
}
