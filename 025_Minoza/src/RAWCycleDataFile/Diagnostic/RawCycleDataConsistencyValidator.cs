/*
 * Checks that a raw cycle's data matches the descriptor it carries, one data section at a time,
 * and throws at the first mismatch. Validate reads the descriptor once. For each enabled flag it
 * passes the matching descriptor part and cycle part to a static check. The checks compare
 * memory-zone counts and, for 16-bit A-scan, normalized A-scan and TFM amplitudes, each zone's
 * element count and capacity. A difference between descriptor and cycle raises
 * InvalidDataException through the nested Exceptions helpers, and a descriptor that contradicts
 * itself raises InvalidOperationException.
 */
namespace Minoza.RAWCycleDataFile.Diagnostic;

using System;
using System.IO;
using DataComponent;
using DataComponent.RawData;
using BaseUtil.Net.MemoryZone;
using DataLayerToolbox.Tools;

public class RawCycleDataConsistencyValidator
{
    /// <summary>
    /// Each flag gates one check in Validate and can be changed between calls; all start enabled
    /// except ValidateAscanNormalized.
    /// </summary>
    public bool ValidateConfigurationNumber { get; set; } = true;
    public bool ValidateDigitalInput { get; set; } = true;
    public bool ValidateEncoders { get; set; } = true;
    public bool ValidateContextCycleInfo { get; set; } = true;
    public bool ValidateAscan16 { get; set; } = true;
    public bool ValidateAscanNormalized { get; set; } = false;
    public bool ValidateCscanData { get; set; } = true;
    public bool ValidateTfmData { get; set; } = true;

    /// <summary>
    /// A null raw cycle or a null descriptor throws before any check runs. The checks run in a
    /// fixed order and the first failure throws, so later sections are not examined.
    /// </summary>
    public void Validate(IRawCycleData rawCycleData)
    {
        Argument.ThrowIfNull(rawCycleData);
        Argument.ThrowIfNull(rawCycleData.Descriptor);

        var descriptor = rawCycleData.Descriptor;

        if (ValidateConfigurationNumber)
        {
            ConfigurationNumberValidation(descriptor.ConfigId, rawCycleData.Information);
        }

        if (ValidateDigitalInput)
        {
            DigitalInputValidation(descriptor.DigitalInputDescriptor, rawCycleData.DigitalInput);
        }

        if (ValidateEncoders)
        {
            EncodersValidation(descriptor.EncodersDescriptor, rawCycleData.Encoders);
        }

        if (ValidateContextCycleInfo)
        {
            // Nothing for now
        }

        if (ValidateAscan16)
        {
            // The 16-bit and normalized checks receive the same AscanDescriptors and AscanData, so
            // with both flags on the descriptor zone count must match both amplitude collections.
            Ascan16Validation(descriptor.AscanDescriptors, rawCycleData.AscanAmplitude16, rawCycleData.AscanData);
        }

        if (ValidateAscanNormalized)
        {
            AscanNormalizedValidation(descriptor.AscanDescriptors, rawCycleData.AscanAmplitudeNormalized, rawCycleData.AscanData);
        }

        if (ValidateCscanData)
        {
            CscanDataValidation(descriptor.CscanDescriptors, rawCycleData.CscanData);
        }

        if (ValidateTfmData)
        {
            TfmDataValidation(descriptor.TfmColumnDescriptor, rawCycleData.TfmAmplitudeNormalized, rawCycleData.TFMColumnData);
        }
    }

    /// <summary>
    /// Only StoppingAcquisition of the two config ids is compared; other members may differ without
    /// an error.
    /// </summary>
    static void ConfigurationNumberValidation(ConfigId configIdDescriptor, CycleInfo rawCycleInformation)
    {
        if (rawCycleInformation.ConfigId.StoppingAcquisition != configIdDescriptor.StoppingAcquisition)
        {
            Exceptions.ThrowDescriptorAndCycleDataDiffers("ConfigId");
        }
    }

    /// <summary>
    /// The descriptor is checked against itself first: DigitalInputQuantity must equal the number
    /// of set bits in AvailableDigitalInputMask. The cycle's InputsMask may then have fewer set
    /// bits, but not more. For example, mask 0b1011 gives 3, so quantity 3 passes; InputsMask
    /// 0b0111 (3 bits) passes and 0b1111 (4 bits) throws. Only counts are compared, so a cycle bit
    /// outside the available mask is not caught.
    /// </summary>
    static void DigitalInputValidation(DigitalInputDescriptor digitalInputDescriptor, DigitalInput rawCycleDigitalInput)
    {
        var descriptorDigitalInputQuantityFromMask = CountBits(digitalInputDescriptor.AvailableDigitalInputMask);
        if (digitalInputDescriptor.DigitalInputQuantity != descriptorDigitalInputQuantityFromMask)
        {
            Exceptions.ThrowUnexpectedError("DigitalInputQuantity is not compatible with AvailableDigitalInputMask");
        }

        var cycleDigitalInputQuantity = CountBits(rawCycleDigitalInput.InputsMask);
        if (cycleDigitalInputQuantity > digitalInputDescriptor.DigitalInputQuantity)
        {
            Exceptions.ThrowDescriptorAndCycleDataDiffers("IRawCycleData.DigitalInput");
        }
    }

    /// <summary>
    /// Compares the total element count and the number of discrete zones only, so equal totals
    /// spread differently across zones still pass.
    /// </summary>
    static void EncodersValidation(IMemoryZoneCollection<EncodersDescriptor> encodersDescriptor, IMemoryZoneCollection<EncoderValue> rawCycleEncoders)
    {
        Argument.ThrowIfNull(rawCycleEncoders);
        Argument.ThrowIfNull(encodersDescriptor);

        if (rawCycleEncoders.TotalCount != encodersDescriptor.TotalCount)
        {
            Exceptions.ThrowDescriptorAndCycleDataDiffers("Encoders.TotalCount");
        }

        if (rawCycleEncoders.DiscreteMemoryZones.Count != encodersDescriptor.DiscreteMemoryZones.Count)
        {
            Exceptions.ThrowDescriptorAndCycleDataDiffers("Encoders.Count");
        }
    }

    /// <summary>
    /// Zone i of the descriptors is paired by index with zone i of the amplitudes. Both zone-count
    /// checks must pass before the loop indexes the amplitude collection. AscanData is compared
    /// only by zone count.
    /// </summary>
    static void Ascan16Validation(IMemoryZoneCollection<AscanDescriptor> ascan16Descriptors, IMemoryZoneCollection<short> rawCycleAmplitude16, IMemoryZoneCollection<RawAScan> rawCycleAscanData16)
    {
        Argument.ThrowIfNull(rawCycleAmplitude16);
        Argument.ThrowIfNull(rawCycleAscanData16);
        Argument.ThrowIfNull(ascan16Descriptors);

        if (ascan16Descriptors.DiscreteMemoryZones.Count != rawCycleAscanData16.DiscreteMemoryZones.Count)
        {
            Exceptions.ThrowDescriptorAndCycleDataDiffers("AscanData");
        }

        if (ascan16Descriptors.DiscreteMemoryZones.Count != rawCycleAmplitude16.DiscreteMemoryZones.Count)
        {
            Exceptions.ThrowDescriptorAndCycleDataDiffers("AscanAmplitude16");
        }

        for (var i = 0; i < ascan16Descriptors.DiscreteMemoryZones.Count; i++)
        {
            // Each descriptor zone must hold exactly one AscanDescriptor; any other count is
            // treated as a broken descriptor rather than a data mismatch.
            if (ascan16Descriptors.DiscreteMemoryZones[i].Count != 1)
            {
                Exceptions.ThrowUnexpectedError("ascan16Descriptors.DiscreteMemoryZones[i].Count != 1");
            }

            var ascanDescriptor = ascan16Descriptors.DiscreteMemoryZones[i][0];
            var ascanAmplitudes = rawCycleAmplitude16.DiscreteMemoryZones[i];

            // Used count and capacity must both match exactly. A descriptor with SampleQuantity
            // 512 and SampleCapacity 1024 needs an amplitude zone with Count 512 and Capacity
            // 1024.
            if (ascanDescriptor.SampleQuantity != ascanAmplitudes.Count)
            {
                Exceptions.ThrowDescriptorAndCycleDataDiffers("ascan16Amplitudes.SampleQuantity");
            }

            if (ascanDescriptor.SampleCapacity != ascanAmplitudes.Capacity)
            {
                Exceptions.ThrowDescriptorAndCycleDataDiffers("ascan16Amplitudes.SampleCapacity");
            }
        }
    }

    /// <summary>
    /// Follows the same steps as Ascan16Validation on float amplitudes, except that a descriptor
    /// with no zones ends the check early.
    /// </summary>
    static void AscanNormalizedValidation(IMemoryZoneCollection<AscanDescriptor> ascanNormalizedDescriptors, IMemoryZoneCollection<float> rawCycleAmplitudeNormalized, IMemoryZoneCollection<RawAScan> rawCycleAscanDataNormalized)
    {
        Argument.ThrowIfNull(rawCycleAmplitudeNormalized);
        Argument.ThrowIfNull(rawCycleAscanDataNormalized);
        Argument.ThrowIfNull(ascanNormalizedDescriptors);

        // With zero descriptor zones the normalized collections are not compared, so they may hold
        // any number of zones; they still must not be null.
        if (ascanNormalizedDescriptors.DiscreteMemoryZones.Count == 0)
        {
            return;
        }

        if (ascanNormalizedDescriptors.DiscreteMemoryZones.Count != rawCycleAscanDataNormalized.DiscreteMemoryZones.Count)
        {
            Exceptions.ThrowDescriptorAndCycleDataDiffers("AscanDataNormalized");
        }

        if (ascanNormalizedDescriptors.DiscreteMemoryZones.Count != rawCycleAmplitudeNormalized.DiscreteMemoryZones.Count)
        {
            Exceptions.ThrowDescriptorAndCycleDataDiffers("AscanAmplitudeNormalized");
        }

        for (var i = 0; i < ascanNormalizedDescriptors.DiscreteMemoryZones.Count; i++)
        {
            if (ascanNormalizedDescriptors.DiscreteMemoryZones[i].Count != 1)
            {
                Exceptions.ThrowUnexpectedError("ascanNormalizedDescriptors.DiscreteMemoryZones[i].Count != 1");
            }

            var ascanDescriptor = ascanNormalizedDescriptors.DiscreteMemoryZones[i][0];
            var ascanAmplitudeNormalized = rawCycleAmplitudeNormalized.DiscreteMemoryZones[i];

            if (ascanDescriptor.SampleQuantity != ascanAmplitudeNormalized.Count)
            {
                Exceptions.ThrowDescriptorAndCycleDataDiffers("ascanNormalizedAmplitudes.SampleQuantity");
            }

            if (ascanDescriptor.SampleCapacity != ascanAmplitudeNormalized.Capacity)
            {
                Exceptions.ThrowDescriptorAndCycleDataDiffers("ascanNormalizedAmplitudes.SampleCapacity");
            }
        }
    }

    /// <summary>
    /// Only the number of zones is compared; per-zone sizes and contents are not checked.
    /// </summary>
    static void CscanDataValidation(IMemoryZoneCollection<CscanDescriptor> cscanDescriptors, IMemoryZoneCollection<RawCScan> rawCycleCscanData)
    {
        Argument.ThrowIfNull(cscanDescriptors);
        Argument.ThrowIfNull(rawCycleCscanData);

        if (cscanDescriptors.DiscreteMemoryZones.Count != rawCycleCscanData.DiscreteMemoryZones.Count)
        {
            Exceptions.ThrowDescriptorAndCycleDataDiffers("CscanData");
        }
    }

    /// <summary>
    /// Pairs each TFM column descriptor zone with the normalized amplitude zone of the same index.
    /// It requires exactly one descriptor per zone, and PointQuantity and PointCapacity must equal
    /// that zone's Count and Capacity. Column data is compared only by zone count.
    /// </summary>
    static void TfmDataValidation(IMemoryZoneCollection<TfmColumnDescriptor> tfmColumnDescriptor, IMemoryZoneCollection<float> rawCycleAmplitudeNormalized, IMemoryZoneCollection<TFMColumn> rawCycleTFMColumnData)
    {
        Argument.ThrowIfNull(rawCycleAmplitudeNormalized);
        Argument.ThrowIfNull(rawCycleTFMColumnData);
        Argument.ThrowIfNull(tfmColumnDescriptor);

        if (tfmColumnDescriptor.DiscreteMemoryZones.Count != rawCycleTFMColumnData.DiscreteMemoryZones.Count)
        {
            Exceptions.ThrowDescriptorAndCycleDataDiffers("TFMColumnData");
        }

        if (tfmColumnDescriptor.DiscreteMemoryZones.Count != rawCycleAmplitudeNormalized.DiscreteMemoryZones.Count)
        {
            Exceptions.ThrowDescriptorAndCycleDataDiffers("TfmAmplitudeNormalized");
        }

        for (var i = 0; i < tfmColumnDescriptor.DiscreteMemoryZones.Count; i++)
        {
            if (tfmColumnDescriptor.DiscreteMemoryZones[i].Count != 1)
            {
                Exceptions.ThrowUnexpectedError("TfmColumnDescriptor.DiscreteMemoryZones[i].Count != 1");
            }

            var tfmColumnDescriptorValue = tfmColumnDescriptor.DiscreteMemoryZones[i][0];
            var tfmAmplitudeNormalized = rawCycleAmplitudeNormalized.DiscreteMemoryZones[i];

            if (tfmColumnDescriptorValue.PointQuantity != tfmAmplitudeNormalized.Count)
            {
                Exceptions.ThrowDescriptorAndCycleDataDiffers("TfmNormalizedAmplitudes.PointQuantity");
            }

            if (tfmColumnDescriptorValue.PointCapacity != tfmAmplitudeNormalized.Capacity)
            {
                Exceptions.ThrowDescriptorAndCycleDataDiffers("TfmNormalizedAmplitudes.PointCapacity");
            }
        }
    }

    /// <summary>
    /// Returns the number of set bits, looping once per set bit rather than once per bit position.
    /// For 0b1100, the first pass leaves 0b1000 and the second leaves 0, giving 2.
    /// </summary>
    static ulong CountBits(ulong mask)
    {
        ulong count = 0;
        while (mask != 0)
        {
            mask &= mask - 1; // clear the least significant bit set
            count++;
        }

        return count;
    }

    /// <summary>
    /// Each helper is declared void but always throws, so a failing check in the caller stops
    /// there.
    /// </summary>
    static class Exceptions
    {
        public static void ThrowDescriptorAndCycleDataDiffers(string argument) => throw new InvalidDataException($"RawDescriptor And RawCycleData Differs for {argument}!");
        public static void ThrowUnexpectedError(string argument) => throw new InvalidOperationException($"Unexpected error: {argument}");
    }
}
