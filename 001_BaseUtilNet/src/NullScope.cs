using System;

namespace BaseUtil.Net
{
    /// <summary>
    /// This instance does nothing when disposed.
    /// It is useful to solve the problem of the eventual Scope Wrapper that could be async.
    /// </summary>
    internal class NullScope : IDisposable
    {
        /// <summary>
        /// Dispose has no state to release, so one shared instance serves every caller.
        /// </summary>
        internal static readonly NullScope Instance = new NullScope();

        public void Dispose()
        {
        }
    }
}
