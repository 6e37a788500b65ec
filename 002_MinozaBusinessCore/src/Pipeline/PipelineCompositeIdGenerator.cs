using System.Threading;

namespace Minoza.BusinessCore.Pipeline
{
    internal static class PipelineCompositeIdGenerator
    {
        private static int _lastId;

        /// <summary>
        /// Starting at -1 makes the first GetNextId return 0.
        /// </summary>
        static PipelineCompositeIdGenerator()
        {
            Interlocked.Exchange(ref _lastId, -1);
        }

        /// <summary>
        /// Gets a composite Id number
        /// </summary>
        /// <returns>composite Id number</returns>
        public static int GetNextId()
        {
            // Atomic, so concurrent callers get distinct ids.
            return Interlocked.Increment(ref _lastId);
        }
    }
}
