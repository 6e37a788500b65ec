namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Configuration interface for linear group.
    /// </summary>
    public interface ILinearFormation : IUltrasoundFormation
    {
        /// <summary>
        /// A value property telling the refracted beam angle.
        /// </summary>
        INumericProperty<double> BeamRefractedAngle
        {
            // A linear formation uses a single refracted angle, not a sweep of angles.
            get;
        }

        /// <summary>
        /// A value property telling the first element.
        /// </summary>
        INumericProperty<int> FirstElement
        {
            // The elements run from FirstElement to LastElement and are stepped by ElementStep.
            get;
        }

        /// <summary>
        /// A value property telling the last element.
        /// </summary>
        INumericProperty<int> LastElement
        {
            // LastElement closes the element range that starts at FirstElement.
            get;
        }

        /// <summary>
        /// A value property telling the element step.
        /// </summary>
        INumericProperty<double> ElementStep
        {
            // ElementStep is a double, unlike the integer element indices.
            get;
        }

        /// <summary>
        /// A value property telling the element aperture.
        /// </summary>
        INumericProperty<int> ElementAperture
        {
            // The aperture is a whole number of elements.
            get;
        }

        /// <summary>
        /// A value property telling the focus depth.
        /// </summary>
        INumericProperty<double> FocusDepth
        {
            // The meaning of the focus depth depends on FocusingType.
            get;
        }

        /// <summary>
        /// A choice property telling the focusing type.
        /// </summary>
        IChoiceProperty<FocusingType> FocusingType
        {
            // When UnfocusedFocusing is chosen, the focus depth no longer describes a focal point.
            get;
        }

        /// <summary>
        /// A value property telling the total laws aperture.
        /// </summary>
        INumericProperty<double> TotalLawsAperture
        {
            // This is a double, so it is not limited to a whole count of elements.
            get;
        }
    }
}
