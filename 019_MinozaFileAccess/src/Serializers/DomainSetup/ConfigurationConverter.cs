/*
 * Flattens the first device of a business setup into a list of domain Configuration records that
 * carry ultrasound settings. ConvertConfigurations makes three passes in order: one record per
 * context group, chosen by its technology, then one record per total focusing method group, then
 * one record per full matrix capture settings entry. Each total focusing method record points at
 * its capture record through an id offset by the total focusing method group count, so the order
 * of the passes and the numbering must stay in step. The remaining methods are stateless helpers
 * that map enums, velocities, apertures and zone limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Domain.Setup.Configuration;
using Minoza.Domain.Setup.Configuration.Ultrasound;
using Minoza.Model.Setup;
using BusinessCoreEnums = Minoza.BusinessCore.Setup.Enums;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
  public static class ConfigurationConverter
  {
    /// <summary>
    /// Both paths are written into every total focusing method configuration's datasetPaths, so
    /// changing them changes where readers of that output look for amplitude and status data.
    /// </summary>
    public const string DatasetPathAmplitude = "Normalized/Amplitude";
    public const string DatasetPathStatus = "Normalized/Status";

    /// <summary>
    /// Only DeviceSetups[0] of either setup is read. Model group setups are matched to business
    /// groups by list position, so the model list needs at least as many entries as each business
    /// list it is paired with, or indexing throws.
    /// </summary>
    public static List<Configuration> ConvertConfigurations(BusinessSetup businessSetup, ModelSetup modelSetup)
    {
      var configurations = new List<Configuration>();

      // ContextGroupSetups
      for (var group = 0; group < businessSetup.DeviceSetups[0].ContextGroupSetups.Count; group++)
      {
        var businessContextGroupSetup = businessSetup.DeviceSetups[0].ContextGroupSetups[group];
        // The model entry with the same position supplies names for this group.
        var modelGroupSetup = modelSetup.DeviceSetups[0].GroupSetups.GroupSetupList[group];
        var configuration = new Configuration();

        // Any technology other than conventional or phased array throws, which aborts the whole
        // conversion.
        switch (businessContextGroupSetup.GroupTechnology)
        {
          case BusinessCoreEnums.Technology.ConventionalUltrasound:
          {
            ConvertConventionalConfiguration(businessContextGroupSetup, modelGroupSetup);
            break;
          }
          case BusinessCoreEnums.Technology.PhasedArrayUltrasound:
          {
            ConvertPhasedArrayConfiguration(businessContextGroupSetup, modelGroupSetup);
            break;
          }
          default: throw new ArgumentOutOfRangeException();
        }

        configurations.Add(configuration);
      }

      // TotalFocusingMethodContextGroupSetups
      var groupCount = businessSetup.DeviceSetups[0].FullMatrixCaptureTechnology.ContextGroupSetups.Count;
      // Capture records are numbered from the total focusing method group count upward. With 2
      // such groups, capture settings entries get ids 2, 3, and so on, matching the configSourceId
      // formula used in ConvertTotalFocusingMethodConfiguration.
      var tfmConfigIndex = groupCount;
      for (var group = 0; group < groupCount; group++)
      {
        var groupSetup = businessSetup.DeviceSetups[0].FullMatrixCaptureTechnology.ContextGroupSetups[group];
        // The same model list is indexed here from 0, so total focusing method group 0 takes its
        // name from model group 0.
        var modelGroupSetup = modelSetup.DeviceSetups[0].GroupSetups.GroupSetupList[group];

        var configuration = new Configuration
        {
            id = (uint)groupSetup.Identifier,
            name = modelGroupSetup.UserName ?? modelGroupSetup.AutoName,
            scanAreaId = 0,
            usage = "",
            ultrasound = ConvertUltrasound(groupSetup, modelGroupSetup, groupCount)
        };

        configurations.Add(configuration);
      }

      // FullMatrixCaptureSettingsSetup
      for (int settings = 0; settings < businessSetup.DeviceSetups[0].FullMatrixCaptureTechnology.SettingsSetups.Count; settings++)
      {
        var fullMatrixCaptureSettingsSetup = businessSetup.DeviceSetups[0].FullMatrixCaptureTechnology.SettingsSetups[settings];

        // Each capture record takes its id from the running counter, not from the settings
        // Identifier; the settings Identifier goes only into the inner
        // FullMatrixCaptureConfiguration.
        var configuration = new Configuration
        {
            id = (uint)tfmConfigIndex,
            name = "FullMatrixCapture",
            scanAreaId = 0, 
            usage = "",
            ultrasound = ConvertUltrasoundFullMatrixCapture(fullMatrixCaptureSettingsSetup)
        };
      
        // Incremented after the record is built, so the first capture record gets exactly the
        // group count.
        tfmConfigIndex++;
        configurations.Add(configuration);
      }

      return configurations;
    }

    public static Ultrasound ConvertUltrasoundFullMatrixCapture(FullMatrixCaptureSettingsSetup fmc)
    {
      return new Ultrasound
      {
        fullMatrixCapture = ConvertFullMatrixCaptureSetting(fmc)
      };
    }

    public static FullMatrixCaptureConfiguration ConvertFullMatrixCaptureSetting(FullMatrixCaptureSettingsSetup settingsSetup)
    {
      // Envelope is always on; probe, transducer and A-scan start and length are fixed at 0.
      // Pulser and receiver indices are copied in their original order.
      return new FullMatrixCaptureConfiguration
      {
        id = (uint)settingsSetup.Identifier,
        pulseWidth = settingsSetup.PulseWidth,
        pulserFrequency = settingsSetup.PulserFrequency,
        envelopEnabled = true,

        probeAssemblyId = 0,
        transducerId = 0,

        pulses = settingsSetup.Pulsers.Select(i => (uint)i).ToList(),
        receives = settingsSetup.Receivers.Select(i => (uint)i).ToList(),

        ascanStart = 0,
        ascanLength = 0
      };
    }

    public static Ultrasound ConvertUltrasound(TotalFocusingMethodContextGroupSetups businessGroup, GroupSetup modelGroup, int groupCount)
    {
      return new Ultrasound
      {
        totalFocusingMethod = ConvertTotalFocusingMethodConfiguration(businessGroup, modelGroup, groupCount)
      };
    }

    public static TotalFocusingMethodConfiguration ConvertTotalFocusingMethodConfiguration(TotalFocusingMethodContextGroupSetups businessGroup, GroupSetup modelGroup, int groupCount)
    {
      // configSourceId is the group count plus the settings identifier, e.g. 2 groups and
      // identifier 1 give 3, the second capture record. This lines up only when settings
      // identifiers equal their list positions. Enumerable.Range lists consecutive element ids,
      // e.g. FirstPulser 4 with aperture 3 gives 4, 5, 6; a negative aperture throws.
      return new TotalFocusingMethodConfiguration
      {
        deviceId = 0,
        indexOffset = businessGroup.IndexOffset,

        computationZone = ConvertFocusingZone(businessGroup),

        configSourceId = (uint)(groupCount + businessGroup.FullMatrixCaptureSettingsIdentifier),

        pulseIds = Enumerable.Range(businessGroup.FirstPulser, businessGroup.PulserAperture).Select(i => (uint)i).ToList(),
        receiveIds = Enumerable.Range(businessGroup.FirstReceiver, businessGroup.ReceiverAperture).Select(i => (uint)i).ToList(),
        inspectionTechnique = ConvertBusinessToDomainInspectionTechnique(businessGroup.InspectionTechnique),
        gain = businessGroup.Gain,
        hasAReferenceGain = businessGroup.HasAReferenceGain,
        referenceGain = businessGroup.ReferenceGain,
        envelopeEnabled = true,

        longitudinalVelocity = ConvertVelocity(businessGroup.SoundVelocities, BusinessCoreEnums.WaveType.Longitudinal),
        transversalVelocity = ConvertVelocity(businessGroup.SoundVelocities, BusinessCoreEnums.WaveType.Shear),

        waveTypesInTransmission = businessGroup.WaveTypesInTransmission.Select(ConvertBusinessToDomainWaveType).ToList(),
        waveTypesInReception = businessGroup.WaveTypesInReception.Select(ConvertBusinessToDomainWaveType).ToList(),

        analysisGain = businessGroup.SoftGain,

        datasetPaths = new DatasetPaths
        {
          normalizedAmplitude = DatasetPathAmplitude,
          status = DatasetPathStatus
        }
      };
    }

    /// <summary>
    /// Business shear maps to the domain's Transversal; any other value throws.
    /// </summary>
    public static Domain.Setup.Enums.WaveType ConvertBusinessToDomainWaveType(BusinessCoreEnums.WaveType businessWaveType)
    {
      switch (businessWaveType)
      {
        case BusinessCoreEnums.WaveType.Longitudinal: return Domain.Setup.Enums.WaveType.Longitudinal;
        case BusinessCoreEnums.WaveType.Shear: return Domain.Setup.Enums.WaveType.Transversal;
        default: throw new ArgumentOutOfRangeException(nameof(businessWaveType), businessWaveType, null);
      }
    }

    public static double ConvertVelocity(List<SoundVelocitySetup> soundVelocities, BusinessCoreEnums.WaveType waveType)
    {
      // Takes the first entry of the requested wave type; with no match, or a null entry, the
      // velocity is 0.
      var v = soundVelocities.FirstOrDefault(s => s.WaveType == waveType);
      return v?.TotalVelocity ?? 0;
    }

    /// <summary>
    /// Only PulseEcho and Tandem are mapped; any other technique throws.
    /// </summary>
    public static Domain.Setup.Enums.InspectionTechnique ConvertBusinessToDomainInspectionTechnique(TotalFocusingMethodInspectionTechnique inspectionTechnique)
    {
      switch(inspectionTechnique)
      {
        // PulseEcho is stored under the domain name ShearWaves.
        case TotalFocusingMethodInspectionTechnique.PulseEcho: return Domain.Setup.Enums.InspectionTechnique.ShearWaves;
        case TotalFocusingMethodInspectionTechnique.Tandem: return Domain.Setup.Enums.InspectionTechnique.Tandem;
        default: throw new ArgumentOutOfRangeException(nameof(inspectionTechnique), inspectionTechnique, null);
      }
    }

    /// <summary>
    /// Copies the depth and index offset intervals as minimum, step (stored as resolution) and
    /// maximum, unchanged and without validation.
    /// </summary>
    public static ComputationZone ConvertFocusingZone(TotalFocusingMethodContextGroupSetups businessGroup)
    {
      return new ComputationZone
      {
        depthLimits = new Interval
        {
          minimum = businessGroup.ComputationZoneSetup.DepthOffsetIntervalMin,
          resolution = businessGroup.ComputationZoneSetup.DepthOffsetIntervalStep,
          maximum = businessGroup.ComputationZoneSetup.DepthOffsetIntervalMax
        },
        indexLimits = new Interval
        {
          minimum = businessGroup.ComputationZoneSetup.IndexOffsetIntervalMin,
          resolution = businessGroup.ComputationZoneSetup.IndexOffsetIntervalStep,
          maximum = businessGroup.ComputationZoneSetup.IndexOffsetIntervalMax
        }
      };
    }

    /// <summary>
    /// Returns a new ContextGroupSetup without reading either argument; ConvertConfigurations calls
    /// it for phased array groups.
    /// </summary>
    public static ContextGroupSetup ConvertPhasedArrayConfiguration(ContextGroupSetup businessGroup, GroupSetup modelGroup)
    {
      return new ContextGroupSetup();
    }

    /// <summary>
    /// Returns a new ContextGroupSetup without reading either argument; ConvertConfigurations calls
    /// it for conventional ultrasound groups.
    /// </summary>
    public static ContextGroupSetup ConvertConventionalConfiguration(ContextGroupSetup businessGroup, GroupSetup modelGroup)
    {
      return new ContextGroupSetup();
    }

  }
}
