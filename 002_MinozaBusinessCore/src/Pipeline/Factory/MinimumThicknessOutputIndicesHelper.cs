/*
 * Writes the identifiers of minimum-thickness data selections into an output indices object and
 * then validates it. Each selection goes to one of six slots, chosen by its position correction
 * type and by whether it is a zone reading. Selections that are not minimum thickness are skipped.
 * If two selections resolve to the same slot, the one enumerated later overwrites the earlier.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent.ProcessConfiguration.FindMinimumThicknessInZone;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Pipeline.Factory
{
    internal static class MinimumThicknessOutputIndicesHelper
    {
        public static void FillOutputIndicesFromDataSelections(
                IReadOnlyDictionary<CScanDataIdentifier, DataSelection> readingConfigurations,
                MinimumThicknessOutputIndices outputIndices)
        {
            foreach (var kvp in readingConfigurations)
            {
                var cscanDataIdentifier = kvp.Key;
                var dataSelection = kvp.Value;

                // Non-minimum-thickness entries leave the output indices untouched.
                if (dataSelection.IsMinimumThickness)
                {
                    // Any correction type other than volume index or volume scan, including no
                    // correction, fills the plain Tmin slots.
                    if (dataSelection.CorrectionType != UltrasoundPositionCorrectionType.VolumeIndex &&
                        dataSelection.CorrectionType != UltrasoundPositionCorrectionType.VolumeScan)
                    {
                        // IsZone picks the zone variant of the slot: zone selections go to
                        // TminZId, others to TminId; the two branches below follow the same split.
                        if (dataSelection.IsZone)
                        {
                            outputIndices.TminZId = cscanDataIdentifier.ToUint();
                        }
                        else
                        {
                            outputIndices.TminId = cscanDataIdentifier.ToUint();
                        }
                    }
                    else if (dataSelection.CorrectionType == UltrasoundPositionCorrectionType.VolumeIndex)
                    {
                        if (dataSelection.IsZone)
                        {
                            outputIndices.ITminZId = cscanDataIdentifier.ToUint();
                        }
                        else
                        {
                            outputIndices.ITminId = cscanDataIdentifier.ToUint();
                        }
                    }
                    else if (dataSelection.CorrectionType == UltrasoundPositionCorrectionType.VolumeScan)
                    {
                        if (dataSelection.IsZone)
                        {
                            outputIndices.STminZId = cscanDataIdentifier.ToUint();
                        }
                        else
                        {
                            outputIndices.STminId = cscanDataIdentifier.ToUint();
                        }
                    }
                    else
                    {
                        throw new NotSupportedException("No configuration exists for this type of minimum thickness reading.");
                    }
                }
            }
            // Validate runs after the loop even when the input was empty or held no
            // minimum-thickness entries.
            outputIndices.Validate();
        }
    }
}
