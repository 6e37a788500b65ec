using System.Collections.Generic;

using FoundationCLI.Geometry3D;

using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Pipeline.Configuration;

namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    /// <summary>
    /// Class implementing the TFM building process.
    /// </summary>
    public class TfmConfigurationBuilder
    {
        private readonly TotalFocusingMethodContextGroup _totalFocusingMethodContextGroup;

        /// <summary>
        /// Constructs an instance of this object.
        /// </summary>
        /// <param name="totalFocusingMethodContextGroup">The context group containing the TFM parameters.</param>
        public TfmConfigurationBuilder(TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
        {
            _totalFocusingMethodContextGroup = totalFocusingMethodContextGroup;
        }

        /// <summary>
        /// Creates the Pipeline configuration.
        /// </summary>
        /// <returns>A valid <see cref="TotalFocusingMethodConfiguration"/> is returned.</returns>
        public TotalFocusingMethodConfiguration CreatePipelineConfiguration()
        {
            // The legs are built from the contexts at call time, so a context added later needs a
            // new configuration.
            return new TotalFocusingMethodConfiguration(
                CreateLegForEachContext(_totalFocusingMethodContextGroup.ContextCollection),
                _totalFocusingMethodContextGroup);
        }

        /// <summary>
        /// Creates the leg for each context in the collection.
        /// </summary>
        /// <param name="contexts">The collection of contexts which contains all the <see cref="ITotalFocusingMethodContext"/> for which the leg must be build.</param>
        /// <returns>A valid <see cref="Dictionary{TKey,TValue}"/> collection filled with the leg for each context is returned.</returns>
        public Dictionary<uint, LineSegment> CreateLegForEachContext(ITotalFocusingMethodContextCollection contexts)
        {
            // Entries are keyed by context ID. Dictionary.Add throws if two contexts have the same
            // ID.
            var legs = new Dictionary<uint, LineSegment>();
            foreach (ITotalFocusingMethodContext context in contexts.Values)
            {
                var leg = CreateLeg(context);

                // The check avoids formatting the leg when logging is off.
                if (DiagnosticSingleton.Instance.Logger.IsEnabled)
                {
                    DiagnosticSingleton.Instance.Logger.LogInformation(leg.ToString(), nameof(CreateLegForEachContext));
                }

                legs.Add(context.ID, leg);
            }

            return legs;
        }

        /// <summary>
        /// Creates the <see cref="LineSegment"/> corresponding to the provided context.
        /// </summary>
        /// <param name="context">The context for which the leg must be built.</param>
        /// <returns>A valid instance is returned.</returns>
        private LineSegment CreateLeg(ITotalFocusingMethodContext context)
        {
            // Both ends share the context's scan and index offsets and differ only in depth, so
            // the leg is a vertical segment running from the minimum to the maximum depth offset
            // in reference coordinates.
            var referencePointMin = new Point(
                context.ScanOffset,
                context.IndexOffset,
                context.DepthOffsetMinimum.Value);
            // The conversion maps the reference point into specimen volumetric coordinates, so the
            // leg follows the specimen geometry.
            var specimenMinPoint =
                _totalFocusingMethodContextGroup.Specimen.VolumetricPositionConverter.ConvertToVolumetricPoint(
                    referencePointMin);

            var referencePointMax = new Point(
                context.ScanOffset,
                context.IndexOffset,
                context.DepthOffsetMaximum.Value);
            var specimenMaxPoint =
                _totalFocusingMethodContextGroup.Specimen.VolumetricPositionConverter.ConvertToVolumetricPoint(
                    referencePointMax);

            return new LineSegment(specimenMinPoint, specimenMaxPoint);
        }
    }
}
