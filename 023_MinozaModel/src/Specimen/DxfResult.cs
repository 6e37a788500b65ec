namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Represents a result summary for import dxf operation.
    /// </summary>
    public class DxfResult
    {
        /// <summary>
        /// The outcome of the operation.
        /// </summary>
        public ResultType Result { get; }

        /// <summary>
        /// Wraps the outcome of the import so that callers can branch on Result.
        /// </summary>
        public DxfResult(ResultType result)
        {
            Result = result;
        }

        /// <summary>
        /// Indicates the outcome of the operation.
        /// </summary>
        public enum ResultType
        {
            /// <summary>
            /// The operation was successful.
            /// </summary>
            Ok,
            /// <summary>
            /// The shape exceeded the permissible size limits to import.
            /// </summary>
            LargeGeometry,
            /// <summary>
            /// The import of the shape has generally failed.
            /// </summary>
            Fail
        }
    }
}
