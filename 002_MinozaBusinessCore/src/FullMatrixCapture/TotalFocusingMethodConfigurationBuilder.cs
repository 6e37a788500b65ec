/*
 * Builds the pipeline configuration for a TFM context group from one line segment per context,
 * keyed by context ID. Each segment runs from the context's minimum depth offset to its maximum
 * depth offset, at the context's scan and index offsets. Both ends are turned into volumetric
 * points by the specimen's position converter. Each segment is logged when the diagnostic logger
 * is enabled.
 */
using System.Collections.Generic;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Pipeline.Configuration;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Geometry3DPoint = FoundationCLI.Geometry3D.Point;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    public class TotalFocusingMethodConfigurationBuilder
    {
        private readonly TotalFocusingMethodContextGroup _totalFocusingMethodContextGroup;

        public TotalFocusingMethodConfigurationBuilder(TotalFocusingMethodContextGroup totalFocusingMethodContextGroup)
        {
            _totalFocusingMethodContextGroup = totalFocusingMethodContextGroup;
        }

        public TotalFocusingMethodConfiguration CreatePipelineConfiguration()
        {
            return new TotalFocusingMethodConfiguration(CreateLegForEachContext(_totalFocusingMethodContextGroup.ContextCollection),
                _totalFocusingMethodContextGroup);
        }

        /// <summary>
        /// Public and takes its contexts as an argument, so any context collection can be mapped
        /// with this group's specimen, not only the group's own collection.
        /// </summary>
        public Dictionary<uint, LineSegment> CreateLegForEachContext(ITotalFocusingMethodContextCollection contexts)
        {
            var legForEachContext = new Dictionary<uint, LineSegment>();
            foreach (ITotalFocusingMethodContext context in contexts.Values)
            {
                var leg = CreateLeg(context);
                // Checking first means leg.ToString() runs only when logging is on.
                if(DiagnosticSingleton.Instance.Logger.IsEnabled)
                    DiagnosticSingleton.Instance.Logger.LogInformation(leg.ToString(), "CreateLegForEachContext");
                // Dictionary.Add throws ArgumentException if two contexts share an ID.
                legForEachContext.Add(context.ID, leg);
            }

            return legForEachContext;
        }

        private LineSegment CreateLeg(ITotalFocusingMethodContext context)
        {
            // The point is laid out as (scan, index, depth) in the block, relative to the wedge
            // base.
            var scanPositionInBlockRelatedToWedgeBase =
                new Geometry3DPoint(context.ScanOffset.Value, context.IndexOffset.Value,
                    context.DepthOffsetInterval.Minimum.Value);
            var firstExtremityVolumetricPosition = _totalFocusingMethodContextGroup.Specimen.VolumetricPositionConverter
                .ConvertToVolumetricPoint(scanPositionInBlockRelatedToWedgeBase);

            // Only the depth differs from the first point, so before conversion the segment is
            // purely along depth.
            scanPositionInBlockRelatedToWedgeBase =
                new Geometry3DPoint(context.ScanOffset.Value, context.IndexOffset.Value,
                    context.DepthOffsetInterval.Maximum.Value);
            var lastExtremityVolumetricPosition = _totalFocusingMethodContextGroup.Specimen.VolumetricPositionConverter
                .ConvertToVolumetricPoint(scanPositionInBlockRelatedToWedgeBase);
            return new LineSegment(firstExtremityVolumetricPosition, lastExtremityVolumetricPosition);
        }
    }
}
