using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// A weld for the specimen.
    /// </summary>
    public interface IWeld
    {
        /// <summary>
        /// The weld type.
        /// </summary>
        IChoiceProperty<WeldType> Type { get; }

        /// <summary>
        /// The weld symmetry.
        /// </summary>
        IChoiceProperty<WeldSymmetry> Symmetry { get; }

        /// <summary>
        /// Indicates whether the weld has an offset.
        /// </summary>
        IValueProperty<bool> HasOffset { get; }

        /// <summary>
        /// The weld offset.
        /// </summary>
        INumericProperty<double> Offset { get; }

        /// <summary>
        /// The width of the heat-affected zone (HAZ), in meters.
        /// </summary>
        INumericProperty<double> HazWidth { get; }

        /// <summary>
        /// The weld upper cap.
        /// </summary>
        IWeldCap UpperCap { get; }

        /// <summary>
        /// The weld lower cap.
        /// </summary>
        IWeldCap LowerCap { get; }

        /// <summary>
        /// The weld fill.
        /// </summary>
        IAngularWeldSection Fill { get; }

        /// <summary>
        /// The weld hot pass.
        /// </summary>
        IAngularWeldSection HotPass { get; }

        /// <summary>
        /// The weld land for cross penetration.
        /// </summary>
        IWeldSection LandForCrossPenetration { get; }

        /// <summary>
        /// Indicates whether the weld has a root.
        /// </summary>
        IValueProperty<bool> HasRoot { get; }

        /// <summary>
        /// The weld root.
        /// </summary>
        IAngularWeldSection Root { get; }

        /// <summary>
        /// The weld template
        /// </summary>
        IChoiceProperty<WeldTemplateType> Template { get; }
    }
}
