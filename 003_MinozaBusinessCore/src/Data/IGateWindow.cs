namespace Minoza.BusinessCore.Data
{
    public interface IGateWindow
    {
        /// <summary>
        /// Gate id is a ushort, while the data group id is an int.
        /// </summary>
        ushort GateId { get; }

        /// <summary>
        /// The data group this gate window belongs to.
        /// </summary>
        int GroupDataId { get; }

        float GateStart { get; }

        float GateRange { get; }

        /// <summary>
        /// Example: start 2 and range 3 give end 5.
        /// </summary>
        float GateEnd { get; }

        /// <summary>
        /// Normalized (same as absolute acquisition time: Ascan start = 0) position of the gate start in seconds
        /// </summary>
        float AbsoluteGateStart { get; }

        /// <summary>
        /// Absolute gate range in seconds
        /// </summary>
        float AbsoluteGateRange { get; }
    }
}
