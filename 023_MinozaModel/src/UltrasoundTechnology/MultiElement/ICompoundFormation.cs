namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Configurable interface for compound group.
    /// </summary>
    public interface ICompoundFormation : IUltrasoundFormation
    {
        /// <summary>
        /// A value property telling the first element.
        /// </summary>
        INumericProperty<int> FirstElement
        {
            // FirstElement, LastElement and ElementAperture are whole element counts, while the
            // beam angles are doubles.
            get;
        }

        /// <summary>
        /// A value property telling the last element.
        /// </summary>
        INumericProperty<int> LastElement
        {
            // Together with FirstElement, this bounds the elements available to the formation.
            get;
        }

        /// <summary>
        /// A value property telling the element aperture.
        /// </summary>
        INumericProperty<int> ElementAperture
        {
            // The aperture is a number of elements, an integer, and it fits between FirstElement
            // and LastElement.
            get;
        }

        /// <summary>
        /// A value property telling the focus depth.
        /// </summary>
        INumericProperty<double> FocusDepth
        {
            // The meaning of the focus depth depends on FocusingType: true depth, half path, or
            // none when unfocused.
            get;
        }

        /// <summary>
        ///  A property telling the focusing type.
        /// </summary>
        IChoiceProperty<FocusingType> FocusingType
        {
            get;
        }

        /// <summary>
        /// A value property telling the first beam angle.
        /// </summary>
        INumericProperty<double> FirstBeamAngle
        {
            // The angles from FirstBeamAngle to LastBeamAngle are stepped by BeamAngleStep; for
            // example, 40 to 70 with a step of 1 gives 31 beams.
            get;
        }

        /// <summary>
        /// A value property telling the last beam angle.
        /// </summary>
        INumericProperty<double> LastBeamAngle
        {
            // LastBeamAngle is paired with FirstBeamAngle to bound the angle sweep.
            get;
        }

        /// <summary>
        /// A value property telling the beam angle step.
        /// </summary>
        INumericProperty<double> BeamAngleStep
        {
            // The step sets how many beams fall between the first and last angle.
            get;
        }
    }
}
