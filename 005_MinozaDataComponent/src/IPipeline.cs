/*
 * Activatable, disposable and clearable pipeline with a name, a running check, status events, a
 * lost-data count and the last error details.
 */
using System;

namespace Minoza.DataComponent
{
   public interface IPipeline : IActivatable, IDisposable, IClearable
   {
      event PipelineEventHandler StatusChanged;

      uint DataLostCount { get; }
      PipelineStatus Status { get; }
      PipelineErrorCode ErrorCode { get; }
      string AdditionalErrorDetails { get; }
      AggregateException LastException { get; }

      string PipelineName { get; }
      bool IsRunning ();
   }
}
