/*
 * Builds the default setup objects for a new group and picks reading lists and C-scan sources by
 * the group's technology. GetGroupSetup assembles the whole GroupSetup from GetReadingSetup,
 * GetCScanSources and GetGroupPositions, and leaves FormationSetup null. The reading-list
 * properties build new lists on every get, so a caller may edit what it receives without changing
 * later defaults. GetReadingSetup can also be called alone with an inspection technique and a TFM
 * mode to rebuild only the readings.
 */
namespace Minoza.Model.UltrasoundTechnology {
  using System.Collections.Generic;
  using Minoza.Model.Setup;
  using Minoza.Model.Setup.Enums;
  using Minoza.Model.Setup.Layout.Scan.Descriptors;
  using Minoza.Model.UltrasoundTechnology.SingleElement;
  using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

  internal static class DefaultState {
    /// <summary>
    /// This is one shared instance. GetGroupSetup does not reuse it; it builds its own
    /// ThicknessSettingsSetup with the same values, so each group setup gets a separate object.
    /// </summary>
    internal static readonly ThicknessSettingsSetup DefaultThicknessSettings = new ThicknessSettingsSetup {
      MinimumThickness = 3.75,
      MaximumThickness = 15.75,
      ThicknessSource = new ThicknessSourceSetup {
        FirstGateId = GateID.A,
        FirstEventType = GateEventType.Crossing,
        FirstPeakType = GatePeakType.Highest
      }
    };

    /// <summary>
    /// Two rows of five readings each: full-wave readings in the first row, gate amplitudes and
    /// crossing times in the second.
    /// </summary>
    internal static List<List<ReadingType>> ConventionalPhasedArrayReadingLists {
      get {
        return new List<List<ReadingType>> {
          new List<ReadingType> { ReadingType.FullWaveA, ReadingType.TimeOfFlightFullWaveA, ReadingType.TimeOfFlightFullWaveB, ReadingType.TimeOfFlightFullWaveC, ReadingType.TimeOfFlightFullWaveI },
          new List<ReadingType> { ReadingType.AmplitudeGateA, ReadingType.TimeOfFlightCrossingA, ReadingType.AmplitudeGateB, ReadingType.TimeOfFlightCrossingB, ReadingType.TimeOfFlightCrossingI }
        };
      }
    }

    /// <summary>
    /// Used for full matrix capture groups whenever the TFM mode is anything other than Pci,
    /// including when no mode is given.
    /// </summary>
    internal static List<List<ReadingType>> TfmReadingLists {
      get {
        return new List<List<ReadingType>> {
          new List<ReadingType> { ReadingType.FullWaveA, ReadingType.XPosition, ReadingType.YPosition, ReadingType.BeamAngle, ReadingType.BackScatter },
          new List<ReadingType> { ReadingType.TofdLateralTime, ReadingType.CompressionalRefractionAngle, ReadingType.TimeOfFlightCrossingA, ReadingType.AmplitudePeakGateB, ReadingType.TimeOfFlightPeakI }
        };
      }
    }

    /// <summary>
    /// Same layout as TfmReadingLists, except that the first row has TimeOfFlightFullWaveA and
    /// GroupTotalAmplitude in place of XPosition and YPosition. The second row is identical.
    /// </summary>
    internal static List<List<ReadingType>> TfmPciReadingLists {
      get {
        return new List<List<ReadingType>> {
          new List<ReadingType> { ReadingType.FullWaveA, ReadingType.TimeOfFlightFullWaveA, ReadingType.GroupTotalAmplitude, ReadingType.BeamAngle, ReadingType.BackScatter },
          new List<ReadingType> { ReadingType.TofdLateralTime, ReadingType.CompressionalRefractionAngle, ReadingType.TimeOfFlightCrossingA, ReadingType.AmplitudePeakGateB, ReadingType.TimeOfFlightPeakI }
        };
      }
    }

    internal static List<List<ReadingType>> ConventionalTimeOfFlightDiffractionReadingLists {
      get {
        // Each row starts with four readings and gets a fifth appended below, giving two rows of
        // five. The first row ends with TimeOfFlightDiffractionShear and the second with
        // TimeAgressiveWaveDamping.
        List<ReadingType> firstDataRow = new List<ReadingType> { ReadingType.TimeOfFlightDiffractionCompressional, ReadingType.CompressionalRefractionAngle, ReadingType.AboveLateralAmplitude, ReadingType.TofdLateralTime};
        List<ReadingType> secondDataRow = new List<ReadingType> { ReadingType.TimeOfFlightDiffractionCompressional, ReadingType.CompressionalRefractionAngle, ReadingType.BelowLateralAmplitude, ReadingType.TofdBackWallTime };

        secondDataRow.Add(ReadingType.TimeAgressiveWaveDamping);
        firstDataRow.Add(ReadingType.TimeOfFlightDiffractionShear);

        return new List<List<ReadingType>> {
          firstDataRow,
          secondDataRow
        };
      }
    }

    /// <summary>
    /// Always passes InspectionTechnique.Standard and no TFM mode. A full matrix capture group
    /// therefore gets TfmReadingLists and every other technology gets
    /// ConventionalPhasedArrayReadingLists. TOFD or PCI readings need a later GetReadingSetup call.
    /// </summary>
    internal static GroupSetup GetGroupSetup(Technology groupTechnology) {
      return new GroupSetup {

        UltrasoundCorrectionType = Setup.Enums.UltrasoundCorrectionType.TrueDepth,
        UltrasoundUnitType = Setup.Enums.UltrasoundUnitType.Distance,

        CurrentGateID = 1,

        ReadingSetup = GetReadingSetup(groupTechnology, InspectionTechnique.Standard),

        ThicknessSettings = new ThicknessSettingsSetup {
          MinimumThickness = 3.75,
          MaximumThickness = 15.75,
          ThicknessSource = new ThicknessSourceSetup {
            FirstGateId = GateID.A,
            FirstEventType = GateEventType.Crossing,
            FirstPeakType = GatePeakType.Highest
          }
        },

        CScanSources = GetCScanSources(groupTechnology),

        GroupPositions = GetGroupPositions(),

        FormationSetup = null,

        PaletteZoomSetups = new List<PaletteZoomSetup> {
          new PaletteZoomSetup {
            // All eight palette types start with the same pan of 0.5 and zoom of 1, and each type
            // appears once.
            Pan = 0.5,
            Zoom = 1,
            PaletteType = PaletteType.Amplitude
          },
          new PaletteZoomSetup {
            Pan = 0.5,
            Zoom = 1,
            PaletteType = PaletteType.Position
          },
          new PaletteZoomSetup {
            Pan = 0.5,
            Zoom = 1,
            PaletteType = PaletteType.RF
          },
          new PaletteZoomSetup {
            Pan = 0.5,
            Zoom = 1,
            PaletteType = PaletteType.TFMAim
          },
          new PaletteZoomSetup {
            Pan = 0.5,
            Zoom = 1,
            PaletteType = PaletteType.TFMAmplitude
          },
          new PaletteZoomSetup {
            Pan = 0.5,
            Zoom = 1,
            PaletteType = PaletteType.TfmPhaseCoherence
          },
          new PaletteZoomSetup {
            Pan = 0.5,
            Zoom = 1,
            PaletteType = PaletteType.TfmPciWhiteNoiseFiltering
          },
          new PaletteZoomSetup {
            Pan = 0.5,
            Zoom = 1,
            PaletteType = PaletteType.CouplingCheck
          }
        }
      };
    }

    internal static ReadingSetup GetReadingSetup(Technology groupTechnology, InspectionTechnique inspectionTechnique, TfmMode? tfmMode = null) {
      return new ReadingSetup {
        ReadingListId = 0,
        Readings = GetReadingLists(groupTechnology, inspectionTechnique, tfmMode)
      };
    }


    /// <summary>
    /// Checks run in order. Conventional with Tofd gives the TOFD lists. Any full matrix capture
    /// group gives TFM lists, and the PCI ones only when tfmMode equals Pci. Any other technology
    /// falls back to the phased array lists. For example, FullMatrixCaptureUltrasound with Tofd
    /// yields TfmReadingLists, because the technique is only checked together with
    /// ConventionalUltrasound.
    /// </summary>
    private static List<List<ReadingType>> GetReadingLists(Technology groupTechnology, InspectionTechnique inspectionTechnique, TfmMode? tfmMode = null) {
      if (groupTechnology == Technology.ConventionalUltrasound && inspectionTechnique == InspectionTechnique.Tofd) {
        return ConventionalTimeOfFlightDiffractionReadingLists;
      }
      if (groupTechnology == Technology.FullMatrixCaptureUltrasound) {
        return tfmMode != TfmMode.Pci ? TfmReadingLists : TfmPciReadingLists;
      }
      return ConventionalPhasedArrayReadingLists;
    }

    private static List<CScanSourceSetup> GetCScanSources(Technology groupTechnology) {
      var cScanSources = new List<CScanSourceSetup>();
      // Full matrix capture groups get an empty list with no C-scan sources at all.
      if (groupTechnology == Technology.FullMatrixCaptureUltrasound) {
        return cScanSources;
      }

      // Other technologies get two sources in this order: gate A amplitude, then thickness with no
      // gate.
      cScanSources.Add(new CScanSourceSetup {
        Gate = GateID.A,
        IsAmplitude = true,
        IsPosition = false,
        IsThickness = false
      });

      cScanSources.Add(new CScanSourceSetup {
        Gate = null,
        IsAmplitude = false,
        IsPosition = false,
        IsThickness = true
      });

      return cScanSources;
    }

    /// <summary>
    /// Produces 19 positions, all with value 0. The same eight axes appear once as Measure and once
    /// as Reference, followed by Scan, VolumetricScan and Index as Data.
    /// </summary>
    private static GroupPositionSetup GetGroupPositions() {
      var positionsSetup = new GroupPositionSetup();
      var positions = new List<PositionSetup> {
        CreatePositionSetup(AxisType.Amplitude, PositionType.Measure),
        CreatePositionSetup(AxisType.Ultrasound, PositionType.Measure),
        CreatePositionSetup(AxisType.ContextRefractedAnglesAngle, PositionType.Measure),
        CreatePositionSetup(AxisType.Scan, PositionType.Measure),
        CreatePositionSetup(AxisType.VolumetricScan, PositionType.Measure),
        CreatePositionSetup(AxisType.VirtualProbeApperture, PositionType.Measure),
        CreatePositionSetup(AxisType.VolumetricIndex, PositionType.Measure),
        CreatePositionSetup(AxisType.Index, PositionType.Measure),

        CreatePositionSetup(AxisType.Amplitude, PositionType.Reference),
        CreatePositionSetup(AxisType.Ultrasound, PositionType.Reference),
        CreatePositionSetup(AxisType.ContextRefractedAnglesAngle, PositionType.Reference),
        CreatePositionSetup(AxisType.Scan, PositionType.Reference),
        CreatePositionSetup(AxisType.VolumetricScan, PositionType.Reference),
        CreatePositionSetup(AxisType.VirtualProbeApperture, PositionType.Reference),
        CreatePositionSetup(AxisType.VolumetricIndex, PositionType.Reference),
        CreatePositionSetup(AxisType.Index, PositionType.Reference),

        CreatePositionSetup(AxisType.Scan, PositionType.Data),
        CreatePositionSetup(AxisType.VolumetricScan, PositionType.Data),
        CreatePositionSetup(AxisType.Index, PositionType.Data)
      };

      positionsSetup.Positions = positions;
      return positionsSetup;
    }

    /// <summary>
    /// value defaults to 0, and no call in this class passes it.
    /// </summary>
    private static PositionSetup CreatePositionSetup(AxisType axisType, PositionType positionType, double value = 0) {
      return new PositionSetup {
        ReferenceAxisType = axisType,
        Type = positionType,
        Value = value
      };
    }
  }
}
