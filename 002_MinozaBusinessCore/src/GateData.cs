using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using BaseUtil.Net;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Describes the possible gate configuration types.
    /// </summary>
    public enum GateConfigurationType
    {
        /// <summary>
        /// Gate positioned in sound path.
        /// </summary>
        SoundPath = 0,

        /// <summary>
        /// Gate positioned in true depth.
        /// </summary>
        TrueDepth = 1
    }

    /// <summary>
    /// Describes the possible gate event types.
    /// A gate event type determines which event is used to generate alarms and get measurements.
    /// </summary>
    public enum GateEventType
    {
        /// <summary>
        /// Describes a crossing gate event, which will generate a gate alarm when the A-scan is crossing a gate.
        /// </summary>
        Crossing = 0,

        /// <summary>
        /// Describes a peak gate event, which will generate a gate alarm once at the top of a peak in the given gate.
        /// </summary>
        Peak = 1
    }

    /// <summary>
    /// Describes the possible gate peak types.
    /// A gate event type determines how a peak event is calculated.
    /// </summary>
    /// <remarks>Associated BaseUtil.Net.Data.IDOEProtocol values range: [0, 3].</remarks>
    public enum GatePeakType
    {
        /// <summary>
        /// This gate peak type computes a peak event as the first signal height that is greater than or equal to
        /// the specified threshold.
        /// The second post-zenith signal peak shape is ignored.
        /// </summary>
        Highest, // DO NOT CHANGE: iDOEProtocol value 0
      
        /// <summary>
        /// This gate peak type computes a peak event as the first local signal maximum in the gate that is
        /// greater than or equal to the specified threshold.
        /// </summary>
        First // DO NOT CHANGE: iDOEProtocol value 1
    }
}
