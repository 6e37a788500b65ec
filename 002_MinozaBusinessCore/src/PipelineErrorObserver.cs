/*
 * Listens to a pipeline's status changes from construction until Dispose. Whenever the pipeline
 * reports the Error status, the caller's action receives one AggregateException. It holds a
 * readable summary first, then the inner exceptions of the pipeline's last exception. Any
 * exception thrown while building that report is passed to the same action instead.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent;

namespace Minoza.BusinessCore
{
    /// <summary>
    ///     Observes the potential error of a pipeline in order to convert
    ///     it into an exception and call the provided action on it.
    /// </summary>
    internal sealed class PipelineErrorObserver : IDisposable
    {
        /// <summary>
        /// Maps each error code to the phrase used in the summary. A code with no entry makes the
        /// lookup throw, and the catch below passes that exception to the action.
        /// </summary>
        private static readonly Dictionary<PipelineErrorCode, string> _errorMessages = new Dictionary<PipelineErrorCode, string>
        {
            { PipelineErrorCode.NoError, "no error" },
            { PipelineErrorCode.ErrorInSource, "acquisition source error" },
            { PipelineErrorCode.ErrorInDestination, "acquisition destination error" },
            { PipelineErrorCode.ErrorInDataProcess, "data process error" },
            { PipelineErrorCode.GenericError, "pipeline generic error" }
        };

        private readonly IPipeline _pipeline;
        private readonly Action<Exception> _onErrorAction;

        public PipelineErrorObserver(IPipeline pipeline, Action<Exception> onErrorAction)
        {
            _pipeline = pipeline;
            _onErrorAction = onErrorAction;
            _pipeline.StatusChanged += OnStatusChanged;
        }

        public void Dispose()
        {
            _pipeline.StatusChanged -= OnStatusChanged;
        }

        private void OnStatusChanged(IPipeline pipeline, PipelineStatus status)
        {
            if (pipeline.Status != PipelineStatus.Error)
            {
                return;
            }
            HandleError(pipeline);
        }

        private void HandleError(IPipeline pipeline)
        {
            try
            {
                var pipelineError = pipeline.LastException;
                // Example: a pipeline named P with ErrorInSource yields "P in error: acquisition
                // source error", which becomes the first exception in the aggregate.
                var issue =
                    $"{pipeline.PipelineName} in error: {_errorMessages[_pipeline.ErrorCode]}";
                var exceptions = new List<Exception> { new Exception(issue) };
                exceptions.AddRange(pipelineError.InnerExceptions);
                var notified = new AggregateException(exceptions);
                _onErrorAction(notified);
            }
            catch (Exception e)
            {
                _onErrorAction(e);
            }
        }
    }
}
