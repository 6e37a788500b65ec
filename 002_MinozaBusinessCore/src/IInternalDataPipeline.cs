/*
 * Internal data pipeline that exposes its data component, can be reset, and must be disposed.
 */
using System;
using Minoza.BusinessCore.Pipeline;
using Minoza.DataComponent;

using System.Runtime.CompilerServices;

namespace Minoza.BusinessCore
{
    internal interface IInternalDataPipeline : IDataPipeline, IDisposable
    {
        /// <summary>
        /// If callerMemberName is left out, it receives the name of the calling member.
        /// </summary>
        void ResetPipe([CallerMemberName] string callerMemberName = null);
        IDataComponent DataComponent { get; }
    }
}
