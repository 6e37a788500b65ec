namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Interface for sectorial group configuration.
    /// </summary>
    public interface ISectorialFormation : IUltrasoundFormation
    {
        /// <summary>
        /// Gets first beam angle setting object.
        /// </summary>
        INumericProperty<double> FirstBeamAngle
        {
            get;
        }

        /// <summary>
        /// Gets last beam angle setting object.
        /// </summary>
        INumericProperty<double> LastBeamAngle
        {
            get;
        }

        /// <summary>
        /// Gets first skew angle setting object.
        /// </summary>
        INumericProperty<double> FirstBeamSkewAngle
        {
            get;
        }

        /// <summary>
        /// Gets last skew angle value object.
        /// </summary>
        INumericProperty<double> LastBeamSkewAngle
        {
            get;
        }

        /// <summary>
        /// Gets skew angle step setting object.
        /// </summary>
        INumericProperty<double> BeamSkewAngleStep
        {
            get;
        }

        /// <summary>
        /// Gets beam angle step setting object.
        /// </summary>
        INumericProperty<double> BeamAngleStep
        {
            get;
        }

        /// <summary>
        /// Gets focus depth setting object.
        /// </summary>
        INumericProperty<double> FocusDepth
        {
            get;
        }

        /// <summary>
        /// Gets skew angle setting object.
        /// </summary>
        INumericProperty<double> SkewAngle
        {
            get;
        }

        /// <summary>
        /// Gets focusing type setting object.
        /// </summary>
        IChoiceProperty<FocusingType> FocusingType
        {
            get;
        }

        /// <summary>
        /// Gets first element setting object.
        /// </summary>
        INumericProperty<int> FirstElement
        {
            get;
        }

        /// <summary>
        /// Gets element aperture setting object.
        /// </summary>
        INumericProperty<int> ElementAperture
        {
            get;
        }

        /// <summary>
        /// Gets last element setting object.
        /// </summary>
        INumericProperty<int> LastElement
        {
            get;
        }

        /// <summary>
        /// Gets focus distance setting value object.
        /// </summary>
        INumericProperty<double> FocusDistance
        {
            get;
        }

        /// <summary>
        /// Gets focus angle setting value object.
        /// </summary>
        INumericProperty<double> FocusAngle
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether aperture control is enabled.
        /// </summary>
        bool IsApertureControlEnabled
        {
            get;
        }
    }
}
