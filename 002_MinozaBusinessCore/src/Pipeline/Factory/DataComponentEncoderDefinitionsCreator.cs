/*
 * Builds encoder definitions from an encoding's settings. Raster inspections get two definitions,
 * scan axis then index axis, and every other inspection type gets only the scan axis. Each
 * definition takes its step count from the encoding and its polarity and tolerance from the
 * encoder mapped to that axis.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Minoza.BusinessCore.Mechanical;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;

namespace Minoza.BusinessCore.Pipeline.Factory
{
    internal class DataComponentEncoderDefinitionsCreator
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Arguments are not public from external clients")]
        public EncoderDefinition[] CreateEncoderDefinitions(IEncoding encoding)
        {
            // Only Raster takes the two-axis path; any other inspection type falls through to the
            // single scan definition.
            if (encoding.InspectionType.Value == InspectionType.Raster)
            {
                return CreateRasterEncoderDefinition(encoding);
            }

            return CreateOneLineEncoderDefinition(encoding);
        }

        private static EncoderDefinition[] CreateRasterEncoderDefinition(IEncoding encoding)
        {
            // Array order is fixed: element 0 is always the scan axis and element 1 the index
            // axis.
            return new EncoderDefinition[]
            {
                CreateEncoderDefinition(encoding, EncoderAxis.Scan),
                CreateEncoderDefinition(encoding, EncoderAxis.Index)
            };
        }

        private static EncoderDefinition[] CreateOneLineEncoderDefinition(IEncoding encoding)
        {
            return new EncoderDefinition[] { CreateEncoderDefinition(encoding, EncoderAxis.Scan) };
        }

        private static EncoderDefinition CreateEncoderDefinition(IEncoding encoding, EncoderAxis axis)
        {
            var stepCount = encoding.GetEncoderStepCount(axis);
            if (axis == EncoderAxis.Scan)
            {
                // The scan step count is raised to at least 1, so 0 or 0.25 becomes 1; the index
                // step count is used as returned.
                stepCount = Math.Max(stepCount, 1d);
            }
            // The encoder ID read from the axis mapping is the key for the polarity and tolerance
            // lookups in Encoders below.
            var encoderId = encoding.AxisToEncoderMapping[axis].Value;

            return new EncoderDefinition
            {
                EncoderId = encoderId.ToUint(),
                StepCount = stepCount,
                PolarityReversed = encoding.Encoders[encoderId].Polarity.Value == Polarity.Inverse,
                Tolerance = encoding.Encoders[encoderId].Tolerance.Value,
            };
        }
    }
}
