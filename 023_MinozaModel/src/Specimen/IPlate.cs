using BaseUtil.Net.Value.Presentation;
using System.Collections.Generic;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Represents a plate part.
    /// </summary>
    public interface IPlate
    {
        /// <summary>
        /// Gets the plate thickness in millimeters.
        /// (Thickness is stored internally in meters, so converting this value in milimeters may return a value having many decimals.)
        /// </summary>
        double ThicknessInMillimeter { get; }

        /// <summary>
        /// Gets or sets the plate thickness.
        /// </summary>
        INumericProperty<double> Thickness { get; }

        /// <summary>
        /// Gets or sets the plate length.
        /// </summary>
        INumericProperty<double> Length { get; }

        /// <summary>
        /// Gets or sets the plate width.
        /// </summary>
        INumericProperty<double> Width { get; }

        /// <summary>
        /// Gets a Boolean value indicating wether the specimen has a weld.
        /// </summary>
        IValueProperty<bool> HasWeld { get; }

        /// <summary>
        /// Gets the weld applied on the specimen.
        /// </summary>
        IValueProperty<IWeld> Weld { get; }

        /// <summary>
        /// Gets a Boolean value indicating wether the specimen has a counterbore.
        /// </summary>
        IValueProperty<bool> HasCounterbore { get; }

        /// <summary>
        /// Gets the specimen counterbores.
        /// </summary>
        IReadOnlyDictionary<CounterboreType, ICounterbore> Counterbores { get; }
    }
}
