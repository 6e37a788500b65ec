/*
 * A shared IDisposable whose Dispose does nothing; the private constructor leaves Instance as the
 * only object.
 */
using System;

namespace Minoza.Model.Tool
{
    public sealed class NullDisposable : IDisposable
    {
        private NullDisposable()
        {
        }

        public void Dispose()
        {
        }

        public static readonly NullDisposable Instance = new NullDisposable();
    }
}
