using BaseUtil.Net.Unit;

namespace Minoza.BusinessCore
{
    /// <summary>
    ///     Defines a transducer. A transducer is a geometric entity that transforms air incoming electrical signals into
    ///     air outcoming ultrasound signals.
    /// </summary>
    public interface ITransducer : IGeometricObject
    {
        /// <summary>
        /// Transducer model name.
        /// </summary>
        string Model { get; }

        /// <summary>
        /// Series of the transducer.
        /// </summary>
        string Serie { get; }

        /// <summary>
        /// Free identifier set by the user; it is the only writable text field here.
        /// </summary>
        string UserDefinedIdentifier { get; set; }

        /// <summary>Gets or sets the inspection frequency.
        /// The inspection frequency is set by the user in the inspection setup panel suite. This frequency is intended to
        /// put constraints on the way the probe is excited at instant $t_0}$ in order to inject the right amount of energy
        /// at that frequency.
        /// </summary>
        /// <value>The inspection frequency.</value>
        double InspectionFrequency { get; set; }

        /// <summary>The <b>Probe Frequency</b> indicates the <b>physical resonant frequency</b> of the active element.</summary>
        /// <value>The central frequency of the transmitter.</value>
        double ProbeFrequency { get; }
    }
}
