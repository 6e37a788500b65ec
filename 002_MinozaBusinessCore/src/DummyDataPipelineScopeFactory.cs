/*
 * Implements the scope factory with empty scopes, reports itself clearable and stoppable, and
 * counts calls to each method in public settable counters.
 */
using BaseUtil.Net;

using System;
using System.Runtime.CompilerServices;

namespace Minoza.BusinessCore
{
    internal class DummyDataPipelineScopeFactory : IDataPipelineScopeFactory
    {
        public bool IsClearable { get; } = true;

        public bool IsStoppable { get; } = true;

        public int CallToGetScopeFromAccessorCount { get; set; }

        public int CallToCreateScopeGeneratorCount { get; set; }

        public Action<T> CreateScopeGenerator<T>(Action<T> command, bool doNothingInAnalysis, [CallerMemberName] string method = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            ++CallToCreateScopeGeneratorCount;
            // The command is paired with a scope source that yields ScopeWrapper.Empty;
            // doNothingInAnalysis and the caller details are ignored.
            return (Action<T>)new ScopedAction<T>(command, () => ScopeWrapper.Empty);
        }

        public IDisposable GetScopeFromAccessor(bool clearOnRestart = false, bool disposePipeline = false, [CallerMemberName] string method = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            ++CallToGetScopeFromAccessorCount;
            return ScopeWrapper.Empty;
        }
    }
}
