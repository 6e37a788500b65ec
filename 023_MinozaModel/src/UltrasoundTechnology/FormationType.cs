namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Ultrasonic beam formation scheme used to focus the acoustic energy on targets.
    /// </summary>
    public enum FormationType
    {
        /// <summary>
        /// A formation that cannot be represented with the current type.
        /// Only to be used for a Get.
        /// </summary>
        Custom = 0,

        /// <summary>
        /// Conventional TOFD with two elements only. Element 1 is for transmit and element 2 is for receive and there is no
        /// beam steering applied to these elements.
        /// </summary>
        Conventional,

        /// <summary>
        /// A pair of elements for transmit and another pair of elements for receive. All elements are usually on the major
        /// alignment. The performance of this mode is in between conventional TOFD and sectorial TOFD with less beam displacement
        /// on "Lateral wave" and "Front wall" plotting time.
        /// </summary>
        CouplingCheck,

        /// <summary>
        /// An aperture with multiple element for transmit and another one with the same elements for receive. All elements are
        /// usually on the major alignment. Transmit beam is steered (angled with a time delay) on the local focus area and the
        /// receive beam is also steered on the same area. The only difference between the received and the transmitted beams
        /// is that the receive beam has more sensitivity and less aperture. The reason for this difference is to compensate
        /// for the loss due to the low number of elements in receive aperture.
        /// </summary>
        Linear,

        /// <summary>
        /// An aperture with the same number of elements as in "Linear" mode. Transmit beam is steered (angled) at 0 degree immediately
        /// under the transducer and focused at the focus point in the scope. The receive beam has a slight angle due to offset
        /// between transmit and receive array.
        /// </summary>
        LinearAtZero,

        /// <summary>
        /// An aperture with multiple elements for transmit and another one with same elements for receive. All elements are
        /// usually on the major alignment. Transmit beam is swept over worst case (usually the deepest) focus and the receive
        /// beam is dynamically focused. The aperture size could change depending on minor or major elements.
        /// </summary>
        Sectorial,

        /// <summary>
        /// A collection of scans (or sequences) of various modes. The main difference between compound mode and sectorial
        /// or linear TOFD modes is the number of elements used for each A-scan on the grid.
        /// </summary>
        Compound,

        /// <summary>
        /// Mode used by the industry to describe advanced beam formation method.
        /// </summary>
        TotalFocusingMethod,

        /// <summary>
        /// Mode used to project a TOFD scan upwards (based on a given velocity except when the projection mode is set to 0 degrees).
        /// </summary>
        LateralSectorial
    }
}
