/*
 * Builds the reading accessor that computes one ReadingType for the current group.
 * CreateReadingAccessor switches on the type and wires the matching accessor class with what that
 * reading needs: the shared C-scan or A-scan data accessor, the group's amplitude, correction or
 * formation settings, the specimen, and the percentage mode. Cursor readings go through private
 * helpers that configure the single shared position accessor builder (Reset, FromCurrentGroup,
 * axis, position type, then an optional unit, correction or specimen) and build one position
 * accessor per call. Delta readings pair a measure accessor with a reference accessor. Whether the
 * group uses full matrix capture (FMC) is checked on each call, and it redirects several readings
 * to the DepthPosition or APercent data or to TFM-specific accessors. SetGroup only changes what
 * later calls read, so accessors already created keep the objects that were handed to them.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Data;
using Minoza.Model.Position;
using Minoza.Model.Reading.Accessor.Aws;
using Minoza.Model.Reading.SizingCalculators;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;
using UltrasoundCorrectionType = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType;

namespace Minoza.Model.Reading.Accessor
{
    /// <summary>
    /// Creates a new accessor on every CreateReadingAccessor call; nothing is cached, so two calls
    /// for the same type give two independent accessors.
    /// </summary>
    internal sealed class ReadingAccessorFactory : IReadingAccessorFactory
    {
        /// <summary>
        /// Shared and stateful: each helper starts its chain with Reset so settings from the
        /// previous build do not carry over, and builds must not interleave.
        /// </summary>
        private readonly IInternalPositionAccessorBuilder _positionAccessorBuilder;

        private readonly ICScanDataAccessor _cScanDataAccessor;
        
        private readonly IAScanDataAccessor _aScanDataAccessor;

        /// <summary>
        /// Only its MovingMode is read, and it is passed to every delta cursor pair.
        /// </summary>
        private readonly ICursorPositions _oldCursorPositions;

        private readonly IInternalSpecimen _specimen;

        /// <summary>
        /// Handed to the thickness and material-loss accessors.
        /// </summary>
        private readonly IValueProperty<int> _thicknessEchoQuantity;

        /// <summary>
        /// Not readonly because SetGroup replaces it; every branch reads it when the accessor is
        /// created.
        /// </summary>
        private IInternalGroup _group;

        /// <summary>
        /// Passed to the amplitude, sizing and ERS accessors that scale values by percentage mode.
        /// </summary>
        private readonly IValueProperty<double> _percentageMode;

        /// <summary>
        /// Only the C-scan accessor and the group are null-checked. The other arguments are stored
        /// as given, so a null specimen, for example, first fails with a NullReferenceException in
        /// a branch that dereferences it, such as LegNumbersAtPrimary.
        /// </summary>
        internal ReadingAccessorFactory(
            ICScanDataAccessor cScanDataAccessor,
            IAScanDataAccessor aScanDataAccessor,
            IInternalGroup group,
            IValueProperty<int> thicknessEchoQuantity,
            IInternalSpecimen specimen,
            IInternalPositionAccessorBuilder positionAccessorBuilder,
            ICursorPositions oldCursorPositions,
            IValueProperty<double> percentageMode)
        {
            _cScanDataAccessor = cScanDataAccessor ?? throw new ArgumentNullException("cScanDataAccessor");
            _aScanDataAccessor = aScanDataAccessor;
            _group = group ?? throw new ArgumentNullException("group");
            _thicknessEchoQuantity = thicknessEchoQuantity;
            _specimen = specimen;
            _positionAccessorBuilder = positionAccessorBuilder;
            _oldCursorPositions = oldCursorPositions;
            _percentageMode = percentageMode;
        }

        /// <summary>
        /// Non-FMC groups read APercent with the percentage mode applied. FMC groups read the same
        /// data through the soft-gain accessor, which takes the group's soft gain instead of the
        /// percentage mode.
        /// </summary>
        private ReadingAccessor CreateAPercentAccessor()
        {
            if (_group.GroupTechnology.Value != Technology.FullMatrixCaptureUltrasound) 
            {
                return new CScanAmplitudeReadingAccessor(_cScanDataAccessor, ReadingType.APercent, _percentageMode);
            }
            else
            {
                return new CScanAmplitudeWithSoftGainReadingAccessor(_cScanDataAccessor, ReadingType.APercent, _group.AmplitudeSettings.SoftGain);
            }
        }

        /// <summary>
        /// Maps a reading type to a freshly built accessor. Types the switch does not name fall to
        /// the default branch and read a constant 0.
        /// </summary>
        public ReadingAccessor CreateReadingAccessor(ReadingType readingType)
        {
            // Evaluated once per call, so the FMC-dependent branches below all see the same
            // technology value.
            bool isFmc = _group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound;

            switch (readingType)
            {
                case ReadingType.APercent:
                    return CreateAPercentAccessor();

                // All eight sizing variants share one accessor class. The variant itself decides
                // the unit and depth handling inside CreateSizingReadingCalculator.
                case ReadingType.DepthSizing:
                case ReadingType.TimeSizing:
                case ReadingType.DepthSizingToReference:
                case ReadingType.TimeSizingToReference:
                case ReadingType.DepthSizingToGate0:
                case ReadingType.TimeSizingToGate0:
                case ReadingType.DepthSizingBelowLowest:
                case ReadingType.TimeSizingBelowLowest:
                    {
                        // FMC groups look up DepthPosition data and pass their soft gain. Other
                        // groups look up the requested type itself with no soft gain property.
                        var numericProperty = isFmc? _group.AmplitudeSettings.SoftGain : null;
                        var lookupReadingType = isFmc? ReadingType.DepthPosition : readingType;
                        // Can be null when the group's sizing type is not DAC, TCG or DGS; the
                        // null is passed on as it is.
                        var calculator = CreateSizingReadingCalculator(readingType, _group);
                            
                        return new SizingReadingAccessor(
                            _cScanDataAccessor, calculator, lookupReadingType, readingType, _percentageMode, numericProperty);
                    }

                case ReadingType.ERS:
                    return new ErsReadingAccessor(_cScanDataAccessor, _group, readingType, _percentageMode);

                // Like the in-rule and out-of-rule amplitude types below, this reads its own
                // C-scan data with the percentage mode and ignores FMC.
                case ReadingType.InRuleCScanMinAmp:
                    return new CScanAmplitudeReadingAccessor(_cScanDataAccessor, ReadingType.InRuleCScanMinAmp, _percentageMode);

                case ReadingType.OutOfRuleCScanMaxAmp:
                    return new CScanAmplitudeReadingAccessor(_cScanDataAccessor, ReadingType.OutOfRuleCScanMaxAmp, _percentageMode);
                
                // The position readings from here on that pass null, null build no specimen or
                // context selector into the accessor; they only read their own C-scan data.
                case ReadingType.DepthPosition:
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.DepthPosition, null, null);
                
                case ReadingType.FromPrimaryPosition:
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.FromPrimaryPosition, null, null);

                case ReadingType.WallLossTo2ndPositionLeft:
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.WallLossTo2ndPositionLeft, null, null);

                case ReadingType.UsMeasurement:
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.UsMeasurement, null, null);

                // FMC groups read plain DepthPosition data. Other groups go through
                // GetPaDaPositionReadingAccessor, which adds specimen and beam context only for
                // circumferential pipe scans.
                case ReadingType.CScanDamagePositionWithEchoPositionAsCoordinateReference:
                    if (isFmc)
                    {
                        return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.DepthPosition, null, null);
                    }

                    return GetPaDaPositionReadingAccessor();

                case ReadingType.CScanReverseWithFixedAreaShiftedToLeftPosition:
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.CScanReverseWithFixedAreaShiftedToLeftPosition, null, null);
                
                // For FMC the BusinessGroup is converted with "as", so a group that is not a TFM
                // context group yields a null argument rather than an exception here.
                case ReadingType.CScanDamagePosition:
                    if (isFmc)
                    {
                        return new CScanPositionProbeReadingAccessor(
                            _cScanDataAccessor,
                            ReadingType.DepthPosition, 
                            _group.BusinessGroup as Minoza.BusinessCore.FullMatrixCapture.ITotalFocusingMethodContextGroup,
                            _group.FormationSettings.TotalFocusingMethod.Value);
                    }

                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.CScanDamagePosition, null, null);

                case ReadingType.ScanIndexFirstEdgePosition:
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.ScanIndexFirstEdgePosition, null, null);
                
                case ReadingType.CScanReversePosition:
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.CScanReversePosition, null, null);
                
                case ReadingType.DamagePositionInFirstTakeOff:
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.DamagePositionInFirstTakeOff, null, null);

                case ReadingType.TimeOfFlightFixed:
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.TimeOfFlightFixed, null, null);
                
                // Both volume amplitude readings always apply the soft gain, whatever the group's
                // technology.
                case ReadingType.OutsideRuleVolumeMaxAmpPercent:
                    return new CScanAmplitudeWithSoftGainReadingAccessor(_cScanDataAccessor, ReadingType.OutsideRuleVolumeMaxAmpPercent, _group.AmplitudeSettings.SoftGain);

                case ReadingType.InRuleVolumeMinAmpPercent:
                    return new CScanAmplitudeWithSoftGainReadingAccessor(_cScanDataAccessor, ReadingType.InRuleVolumeMinAmpPercent, _group.AmplitudeSettings.SoftGain);
                
                case ReadingType.CScanLossOfThicknessPosition:
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.CScanLossOfThicknessPosition, null, null);
                
                case ReadingType.DamageStartEndPosition:
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.DamageStartEndPosition, null, null);
                
                // Both leg-number readings take the specimen's internal plate, so they need a
                // non-null specimen.
                case ReadingType.LegNumbersAtPrimary:
                    return new CScanLegNumberReadingAccessor(_cScanDataAccessor, ReadingType.LegNumbersAtPrimary, _specimen.InternalPlate);
                
                case ReadingType.LegNumbersAtSecondary:
                    return new CScanLegNumberReadingAccessor(_cScanDataAccessor, ReadingType.LegNumbersAtSecondary, _specimen.InternalPlate);

                case ReadingType.CScanThickness:
                    return new CScanThicknessReadingAccessor(_cScanDataAccessor, ReadingType.CScanThickness, _thicknessEchoQuantity);

                // Reads CScanThickness data, not a data set of its own, and adds the specimen for
                // the loss computation.
                case ReadingType.MaterialLossWithW2:
                    return new CScanMaterialLossReadingAccessor(_cScanDataAccessor, ReadingType.CScanThickness, _thicknessEchoQuantity, _specimen);

                // The amplitude cursor readings use GetPositionAccessor, which sets no unit,
                // unlike the scan, index and depth cursors that are forced to millimetres.
                case ReadingType.PercentM:
                    return new CursorPositionAccessor(GetAmplitudeMeasure());
                
                case ReadingType.PercentR:
                    return new CursorPositionAccessor(GetAmplitudeReference());
                
                // The reference-level reading combines the A-scan with the ultrasound measure
                // cursor.
                case ReadingType.AmplitudeReferenceToMaxUS:
                    {
                        // Both FullPath and TrueDepth groups read the cursor in TrueDepth; any
                        // other correction value keeps FullPath. For example, a group set to
                        // FullPath gets a TrueDepth cursor here.
                        UltrasoundCorrectionType correctionType = UltrasoundCorrectionType.FullPath;
                        if (_group.UltrasoundCorrectionType.Value == UltrasoundCorrectionType.FullPath ||
                            _group.UltrasoundCorrectionType.Value == UltrasoundCorrectionType.TrueDepth)
                        {
                            correctionType = UltrasoundCorrectionType.TrueDepth;
                        }

                        CursorPositionAccessor cursorPositionAccessor = new CursorPositionAccessor(GetUltrasoundMeasure(correctionType));
                        return new AScanAmplitudeToReferenceLevelReadingAccessor(_aScanDataAccessor, cursorPositionAccessor, _percentageMode, _group);
                    }

                // FMC uses the offset variant of the TFM probe accessor on DepthPosition data.
                // Other groups read the bounce position directly.
                case ReadingType.FromPrimaryOrLastBounceAtCorrectionMeasure:
                    {
                        if (isFmc)
                        {
                            return new CScanPositionProbeWithOffsetReadingAccessor(_cScanDataAccessor,
                                ReadingType.DepthPosition,
                                _group.BusinessGroup as Minoza.BusinessCore.FullMatrixCapture.ITotalFocusingMethodContextGroup,
                                _group.FormationSettings.TotalFocusingMethod.Value);
                        }

                        return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.FromPrimaryOrLastBounceAtCorrectionMeasure, null, null);
                    }
                // Same correction choice as AmplitudeReferenceToMaxUS, but with the ultrasound
                // reference cursor instead of the measure cursor.
                case ReadingType.AmplitudeReferenceToMaxEF:
                    {
                        UltrasoundCorrectionType correctionType = UltrasoundCorrectionType.FullPath;
                        if (_group.UltrasoundCorrectionType.Value == UltrasoundCorrectionType.FullPath ||
                            _group.UltrasoundCorrectionType.Value == UltrasoundCorrectionType.TrueDepth)
                        {
                            correctionType = UltrasoundCorrectionType.TrueDepth;
                        }

                        CursorPositionAccessor cursorPositionAccessor = new CursorPositionAccessor(GetUltrasoundReference(correctionType));
                        return new AScanAmplitudeToReferenceLevelReadingAccessor(_aScanDataAccessor, cursorPositionAccessor, _percentageMode, _group);
                    }

                case ReadingType.PercentMR:
                    return new CursorPairPositionAccessor(GetAmplitudeDelta());

                // The plain ultrasound cursors always use FullPath, independent of the group's
                // correction type.
                case ReadingType.Um:
                    return new CursorPositionAccessor(GetUltrasoundMeasure(UltrasoundCorrectionType.FullPath));

                case ReadingType.Ur:
                    return new CursorPositionAccessor(GetUltrasoundReference(UltrasoundCorrectionType.FullPath));

                case ReadingType.Umr:
                    return new CursorPairPositionAccessor(GetUltrasoundDelta());

                // Each fixed-area type shares its accessor with the matching scan cursor type, in
                // millimetres.
                case ReadingType.Sm:
                case ReadingType.XMeasureFixedArea:
                    return new CursorPositionAccessor(GetScanMeasure());
                
                case ReadingType.Sr:
                case ReadingType.XReferenceFixedArea:
                    return new CursorPositionAccessor(GetScanReference());

                case ReadingType.Smr:
                case ReadingType.XDeltaFixedArea:
                    return new CursorPairPositionAccessor(GetScanDelta());

                // The index cursors pick their axis through GetIndexAxisForGroup, so a
                // LinearAtZero formation reads the volumetric index axis.
                case ReadingType.Im:
                    return new CursorPositionAccessor(GetIndexMeasure());

                case ReadingType.Ir:
                    return new CursorPositionAccessor(GetIndexReference());

                case ReadingType.Imr:
                    return new CursorPairPositionAccessor(GetIndexDelta());

                case ReadingType.Dm:
                    {
                        // FMC reads the volumetric depth axis. Other groups derive depth from the
                        // FullPath ultrasound cursor in millimetres, with the specimen attached.
                        var positionAccessor = isFmc? GetDepthMeasure() : GetUltrasoundPositionAccessorForDepth(PositionType.Measure);
                        return new CursorPositionAccessor(positionAccessor);
                    }

                case ReadingType.Dr:
                    {
                        var positionAccessor = isFmc ? GetDepthReference() : GetUltrasoundPositionAccessorForDepth(PositionType.Reference);
                        return new CursorPositionAccessor(positionAccessor);
                    }

                // Unlike Dm and Dr, the delta always uses the volumetric depth axis, even for
                // non-FMC groups.
                case ReadingType.Dmr:
                    return new CursorPairPositionAccessor(GetDepthDelta());

                // Builds four new cursor accessors: index measure and reference, plus TrueDepth
                // ultrasound measure and reference. The index pair is passed reference first,
                // while the time-of-flight pair is passed measure first.
                case ReadingType.ReverseAmplitudePosition:
                    {
                        var indexMeasure = GetIndexMeasure();
                        var indexReference = GetIndexReference();
                        var tofMeasure = GetUltrasoundMeasure(UltrasoundCorrectionType.TrueDepth);
                        var tofReference = GetUltrasoundReference(UltrasoundCorrectionType.TrueDepth);

                        return new CursorDiagonalAccessor(indexReference, indexMeasure, tofMeasure, tofReference);
                    }
                // The volumetric variant replaces time of flight with volumetric depth, passes
                // both pairs reference first, and adds the specimen.
                case ReadingType.VolumeReverseAmplitudePosition:
                    {
                        var indexMeasure = GetIndexMeasure();
                        var indexReference = GetIndexReference();
                        var depthMeasure = GetDepthMeasure();
                        var depthReference = GetDepthReference();

                        return new VolumetricCursorDiagonalAccessor(indexReference, indexMeasure, depthReference, depthMeasure, _specimen);
                    }
                // The null-conditionals give a null argument when the group has no formation
                // settings or no TFM value, instead of throwing here.
                case ReadingType.NumberOfPointsPerLongitudinalWavelength:
                    return new NumericReadingAccessor(_group.FormationSettings?.TotalFocusingMethod.Value?.NumberOfPointsPerLongitudinalWavelength);
                case ReadingType.NumberOfPointsPerTransverseWavelength:
                    return new NumericReadingAccessor(_group.FormationSettings?.TotalFocusingMethod.Value?.NumberOfPointsPerTransverseWavelength);
                case ReadingType.AmplitudeFidelity:
                    return new NumericReadingAccessor(_group.FormationSettings?.TotalFocusingMethod.Value?.AmplitudeFidelity);
                
                // The TOFD cursors wrap FullPath ultrasound cursors together with the group.
                case ReadingType.TOFDm:
                case ReadingType.ScanTofdMeasure:
                    return new TofdCursorPositionAccessor(GetUltrasoundMeasure(UltrasoundCorrectionType.FullPath), _group);

                case ReadingType.TOFDr:
                case ReadingType.ScanTofdReference:
                    return new TofdCursorPositionAccessor(GetUltrasoundReference(UltrasoundCorrectionType.FullPath), _group);

                case ReadingType.TOFDmr:
                case ReadingType.ScanTofdDelta:
                    return new CursorPairPositionAccessor(GetTofdDelta());

                // Computes over the span between the two scan cursors, using the specimen and the
                // C-scan data.
                case ReadingType.DefectSurfaceAtDepthBetweenCursors:
                    {
                        var scanPairDelta = GetScanDelta();
                        return new DefectSurfaceAtDepthBetweenCursorsReadingAccessor(_specimen, _cScanDataAccessor, scanPairDelta);
                    }

                #region Amp

                case ReadingType.Amplitude:
                    {
                        if (isFmc)
                        {
                            // This is a direct cast, so an FMC group whose BusinessGroup is not a
                            // TFM context group throws InvalidCastException. The reading then uses
                            // gate A over APercent data.
                            var gate = ((ITotalFocusingMethodContextGroup)_group.BusinessGroup).GateA;
                            return new CScanAmplitudeToGateLevelReadingAccessor(_cScanDataAccessor, ReadingType.APercent, 
                                _percentageMode, gate, _group.AmplitudeSettings);
                        }
                        // Non-FMC groups take the threshold of the gate at index 1 of the
                        // conventional group's gate list and read Amplitude data.
                        var threshold = _group.BusinessPhasedArrayConventionalGroup.Gates[1].Threshold;
                        return new CScanAmplitudeToGateLevelReadingAccessor(_cScanDataAccessor, ReadingType.Amplitude, 
                            _percentageMode, threshold, _group.AmplitudeSettings);
                    }
                
                case ReadingType.CScanAmplitude: 
                    {
                        // FMC groups look up APercent data while still reporting CScanAmplitude,
                        // and isFmc is passed on to the accessor.
                        var lookupReadingType = isFmc ? ReadingType.APercent : ReadingType.CScanAmplitude;
                        return new CScanAmplitudeToReferenceLevelReadingAccessor
                            (_cScanDataAccessor, ReadingType.CScanAmplitude, lookupReadingType, 
                            _percentageMode, _group.AmplitudeSettings, isFmc);
                    }
                
                case ReadingType.CScanAmplitudeReverseSide:
                    {
                        // Same as CScanAmplitude for the reverse side: FMC looks up APercent,
                        // others look up the reverse-side data.
                        var lookupReadingType = isFmc? ReadingType.APercent : ReadingType.CScanAmplitudeReverseSide;
                        return new CScanAmplitudeToReferenceLevelReadingAccessor
                            (_cScanDataAccessor, ReadingType.CScanAmplitudeReverseSide, lookupReadingType, 
                            _percentageMode, _group.AmplitudeSettings, isFmc);
                    }

                #endregion

                // These thickness types pass the requested type through as the lookup, with the
                // echo quantity.
                case ReadingType.Thickness:
                case ReadingType.CScanThicknessFromGateA:
                case ReadingType.CScanThicknessFromRoofAngle0:
                case ReadingType.CScanThicknessFromReflectorAngle0:
                case ReadingType.CScanThicknessFromGate1:
                case ReadingType.CScanThicknessFromReflectorMinAmp:
                case ReadingType.CScanThicknessFromReflectorMaxAmp:
                    return new CScanThicknessReadingAccessor(_cScanDataAccessor, readingType, _thicknessEchoQuantity);

                case ReadingType.CScanGateAAmpOccurence:
                    return new Minoza.Model.Reading.Accessor.Aws.AwsaReadingAccessor(_cScanDataAccessor, _percentageMode, _group.AmplitudeSettings);

                case ReadingType.Ga:
                    return new Minoza.Model.Reading.Accessor.Aws.ReferenceGainReadingAccessor(_group.AmplitudeSettings.ReferenceGain, _group.AmplitudeSettings.IsReferenceGainActivated);

                case ReadingType.CScanGateAAmpOccurenceWithActiveGain:
                    return new Minoza.Model.Reading.Accessor.Aws.AwscReadingAccessor(_cScanDataAccessor, _group.AmplitudeSettings.IsReferenceGainActivated);

                // Gd builds its own instances of the three accessors used for
                // CScanGateAAmpOccurence, Ga and CScanGateAAmpOccurenceWithActiveGain, and also
                // collects them in a DisposableComposite passed to AwsdReadingAccessor.
                case ReadingType.Gd:
                    Minoza.Model.Reading.Accessor.Aws.AwsaReadingAccessor awsa = new Minoza.Model.Reading.Accessor.Aws.AwsaReadingAccessor(_cScanDataAccessor, _percentageMode, _group.AmplitudeSettings);
                    Minoza.Model.Reading.Accessor.Aws.ReferenceGainReadingAccessor ga = new Minoza.Model.Reading.Accessor.Aws.ReferenceGainReadingAccessor(_group.AmplitudeSettings.ReferenceGain, _group.AmplitudeSettings.IsReferenceGainActivated);
                    Minoza.Model.Reading.Accessor.Aws.AwscReadingAccessor awsc = new Minoza.Model.Reading.Accessor.Aws.AwscReadingAccessor(_cScanDataAccessor, _group.AmplitudeSettings.IsReferenceGainActivated);
                    return new AwsdReadingAccessor(awsa, ga, awsc, new BaseUtil.Net.Disposable.DisposableComposite{ awsa, ga, awsc });

                // Hardness depth needs only the C-scan data.
                case ReadingType.ReferenceHardness:
                    return new HardnessDepthReadingAccessor(_cScanDataAccessor);

                // The gate readings the calibrations show: the amplitude and the positions (metres)
                // of the echo in the gate, from the cycle's C-scan data of each.
                case ReadingType.GatedAmplitude:
                    // GatedAmplitude passes the requested type through, like the thickness types.
                    return new CScanAmplitudeReadingAccessor(_cScanDataAccessor, readingType, _percentageMode);

                case ReadingType.SoundPath:
                case ReadingType.Depth:
                case ReadingType.Material_Path:
                case ReadingType.IW:
                case ReadingType.GatedLocation:
                case ReadingType.CScanX:
                case ReadingType.CScanY:
                case ReadingType.CScanZ:
                    // These use the two-argument constructor, unlike the other position readings
                    // above that pass null, null explicitly.
                    return new CScanPositionReadingAccessor(_cScanDataAccessor, readingType);

                // The angle of the selected beam and the amplitude the sensitivity is calibrated
                // to, as the group holds them; a group without beams (TFM) has no angle to show.
                case ReadingType.SelectedAngle:
                    return _group.InternalContexts == null
                        ? new NotApplicableReadingAccessor()
                        : new NumericReadingAccessor(_group.InternalContexts.ContextSelector.CurrentContextAngle);

                // Exposes the group's reference amplitude setting directly as the reading.
                case ReadingType.ReferenceAmplitude:
                    return new NumericReadingAccessor(_group.AmplitudeSettings.ReferenceAmplitude);

                default:
                    // Unmapped types read 0 rather than NaN, so they look like a real value
                    // instead of NotApplicable.
                    return new BasicNumericReadingAccessor(() => 0);
            }
        }

        /// <summary>
        /// The context selector is read before the check, so this needs non-null InternalContexts
        /// even when the pipe branch is not taken. Only circumferential pipe scans receive the
        /// business specimen and the selector; other parts and orientations get null, null.
        /// </summary>
        private ReadingAccessor GetPaDaPositionReadingAccessor()
        {
            var contextSelector = _group.InternalContexts.ContextSelector;

            if(_specimen.PartType.Value == PartType.Pipe &&
               _specimen.Pipe.ScanOrientation.Value == ScanOrientation.Circumferential)
            {
                return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.CScanDamagePositionWithEchoPositionAsCoordinateReference, _specimen.BusinessSpecimen, contextSelector);
            }

            return new CScanPositionReadingAccessor(_cScanDataAccessor, ReadingType.CScanDamagePositionWithEchoPositionAsCoordinateReference, null, null);
        }

        /// <summary>
        /// Only later CreateReadingAccessor calls see the new group; a null group is rejected like
        /// in the constructor.
        /// </summary>
        internal void SetGroup(IInternalGroup group)
        {
            _group = group ?? throw new ArgumentNullException("group");
        }

        /// <summary>
        /// Picks the unit and the depth-position flag from the reading type, then the calculator
        /// class from the group's sizing type. For example, TimeSizingToGate0 gives Microsecond
        /// with useDepthPosition false, while DepthSizingToReference gives Millimeter with
        /// useDepthPosition true.
        /// </summary>
        private static Minoza.Model.Reading.SizingCalculators.ISizingReadingCalculator CreateSizingReadingCalculator(
            ReadingType readingType,
            Minoza.Model.UltrasoundTechnology.IInternalGroup group)
        {
            var unitType = readingType == ReadingType.TimeSizing ||
                           readingType == ReadingType.TimeSizingToReference ||
                           readingType == ReadingType.TimeSizingToGate0 ||
                           readingType == ReadingType.TimeSizingBelowLowest
                ? BaseUtil.Net.Unit.UnitType.Microsecond
                : BaseUtil.Net.Unit.UnitType.Millimeter;

            // True only for the plain and ToReference variants; the ToGate0 and BelowLowest
            // variants pass false.
            bool useDepthPosition =
                readingType == ReadingType.DepthSizing ||
                readingType == ReadingType.DepthSizingToReference ||
                readingType == ReadingType.TimeSizing ||
                readingType == ReadingType.TimeSizingToReference;

            switch (group.Sizing.SizingType.Value)
            {
                case SizingType.DistanceAttenuationCorrection:
                    return new DacSizingReadingCalculator(unitType, group, useDepthPosition);

                case SizingType.TimeCorrectedGain:
                    return new TcgSizingReadingCalculator(unitType, group, useDepthPosition);

                case SizingType.DistanceGainSizing:
                    return new DgsSizingReadingCalculator(unitType, group, useDepthPosition);

                default:
                    // Sizing types other than DAC, TCG and DGS get no calculator.
                    return null;
            }
        }

        /// <summary>
        /// Wraps FullPath ultrasound measure and reference cursors in TOFD accessors for the group,
        /// then pairs them with the same constants as the other delta pairs.
        /// </summary>
        private TofdDeltaCursorPositionPair GetTofdDelta()
        {
            var measure =
                GetUltrasoundPositionAccessor(PositionType.Measure, UltrasoundCorrectionType.FullPath);
            var reference = GetUltrasoundPositionAccessor(PositionType.Reference,
                UltrasoundCorrectionType.FullPath);

            return new TofdDeltaCursorPositionPair(
                new TofdCursorPositionAccessor(measure, _group),
                new TofdCursorPositionAccessor(reference, _group),
                _oldCursorPositions.MovingMode,
                new List<double> {1},
                1, 2, $"{AxisType.Amplitude}DeltaForReading"
            );
        }

        /// <summary>
        /// Builds the scan, index and depth cursors, always in millimetres, labelled with the axis
        /// and position type.
        /// </summary>
        private IPositionAccessor GetDistancePositionAccessor(AxisType axisType, PositionType positionType)
        {
            return _positionAccessorBuilder
                .Reset()
                .FromCurrentGroup()
                .FromAxisType(axisType)
                .FromPositionType(positionType)
                .WithUnit(BaseUtil.Net.Unit.UnitType.Millimeter)
                .Build($"{axisType} {positionType} reading accessor");
        }

        /// <summary>
        /// Pairs millimetre measure and reference cursors of one axis, using the current moving
        /// mode and the same constants as every other delta pair here.
        /// </summary>
        private SimpleDeltaCursorPositionPair GetDistanceDeltaNumericProperty(AxisType axisType)
        {
            var measure = GetDistancePositionAccessor(axisType, PositionType.Measure);
            var reference = GetDistancePositionAccessor(axisType, PositionType.Reference);

            return new SimpleDeltaCursorPositionPair(
                measure,
                reference,
                _oldCursorPositions.MovingMode,
                new List<double> {1},
                1, 2, $"{axisType}DeltaForReading");
        }

        /// <summary>
        /// Sets no unit, only the correction type, so the value comes in the builder's default unit
        /// for the ultrasound axis.
        /// </summary>
        private IPositionAccessor GetUltrasoundPositionAccessor(PositionType positionType, UltrasoundCorrectionType correctionType)
        {
            return _positionAccessorBuilder
                .Reset()
                .FromCurrentGroup()
                .FromAxisType(Minoza.Model.Data.AxisType.Ultrasound)
                .FromPositionType(positionType)
                .WithUltrasoundCorrectionType(correctionType)
                .Build($"Ultrasound {correctionType} {positionType} reading accessor");
        }

        /// <summary>
        /// Same ultrasound FullPath chain, plus millimetres and the observed specimen. The order
        /// matters on the shared builder: Reset first, the specimen added after the rest, and Build
        /// last, so the specimen is part of this accessor only.
        /// </summary>
        private IPositionAccessor GetUltrasoundPositionAccessorForDepth(PositionType positionType)
        {
            _positionAccessorBuilder
                .Reset()
                .FromCurrentGroup()
                .FromAxisType(Minoza.Model.Data.AxisType.Ultrasound)
                .FromPositionType(positionType)
                .WithUltrasoundCorrectionType(UltrasoundCorrectionType.FullPath)
                .WithUnit(BaseUtil.Net.Unit.UnitType.Millimeter);

            _positionAccessorBuilder.WithObservableSpecimen(_specimen.BusinessSpecimen);

            return _positionAccessorBuilder
                .Build(
                    $"Ultrasound {UltrasoundCorrectionType.FullPath} {positionType} reading accessor");
        }

        /// <summary>
        /// Sets neither unit nor correction; used for the amplitude axis.
        /// </summary>
        private IPositionAccessor GetPositionAccessor(AxisType axisType, PositionType positionType)
        {
            return _positionAccessorBuilder
                .Reset()
                .FromCurrentGroup()
                .FromAxisType(axisType)
                .FromPositionType(positionType)
                .Build($"{axisType} {positionType} reading accessor");
        }

        /// <summary>
        /// Builds the amplitude delta pair from two unit-less accessors.
        /// </summary>
        private SimpleDeltaCursorPositionPair GetDelta(AxisType axisType)
        {
            var measure = GetPositionAccessor(axisType, PositionType.Measure);
            var reference = GetPositionAccessor(axisType, PositionType.Reference);

            return new SimpleDeltaCursorPositionPair(
                measure,
                reference,
                _oldCursorPositions.MovingMode,
                new List<double> {1},
                1, 2, $"{axisType}DeltaForReading");
        }

        private IPositionAccessor GetAmplitudeMeasure()
        {
            return GetPositionAccessor(AxisType.Amplitude, PositionType.Measure);
        }

        private IPositionAccessor GetAmplitudeReference()
        {
            return GetPositionAccessor(AxisType.Amplitude, PositionType.Reference);
        }

        private SimpleDeltaCursorPositionPair GetAmplitudeDelta()
        {
            return GetDelta(AxisType.Amplitude);
        }

        private IPositionAccessor GetUltrasoundMeasure(UltrasoundCorrectionType correctionType)
        {
            return GetUltrasoundPositionAccessor(PositionType.Measure, correctionType);
        }

        private IPositionAccessor GetUltrasoundReference(UltrasoundCorrectionType correctionType)
        {
            return GetUltrasoundPositionAccessor(PositionType.Reference, correctionType);
        }

        /// <summary>
        /// The ultrasound delta is fixed to FullPath and carries its own label rather than one
        /// built from the axis.
        /// </summary>
        private SimpleDeltaCursorPositionPair GetUltrasoundDelta()
        {
            var measure = GetUltrasoundPositionAccessor(PositionType.Measure, UltrasoundCorrectionType.FullPath);
            var reference = GetUltrasoundPositionAccessor(PositionType.Reference, UltrasoundCorrectionType.FullPath);

            return new SimpleDeltaCursorPositionPair(
                measure,
                reference,
                _oldCursorPositions.MovingMode,
                new List<double>
                {
                    1
                }, 1, 2, "UltrasoundDeltaForReading");
        }

        private IPositionAccessor GetScanMeasure()
        {
            return GetDistancePositionAccessor(AxisType.Scan, PositionType.Measure);
        }

        private IPositionAccessor GetScanReference()
        {
            return GetDistancePositionAccessor(AxisType.Scan, PositionType.Reference);
        }

        private SimpleDeltaCursorPositionPair GetScanDelta()
        {
            return GetDistanceDeltaNumericProperty(AxisType.Scan);
        }

        /// <summary>
        /// LinearAtZero formations use the volumetric index axis; every other formation type uses
        /// the plain index axis.
        /// </summary>
        private AxisType GetIndexAxisForGroup()
        {
            if (_group.FormationSettings.Type.Value == FormationType.LinearAtZero)
            {
                return AxisType.VolumetricIndex;
            }

            return AxisType.Index;
        }

        private IPositionAccessor GetIndexMeasure()
        {
            var axisType = GetIndexAxisForGroup();
            return GetDistancePositionAccessor(axisType, PositionType.Measure);
        }

        private IPositionAccessor GetIndexReference()
        {
            var axisType = GetIndexAxisForGroup();
            return GetDistancePositionAccessor(axisType, PositionType.Reference);
        }

        private SimpleDeltaCursorPositionPair GetIndexDelta()
        {
            var axisType = GetIndexAxisForGroup();
            return GetDistanceDeltaNumericProperty(axisType);
        }

        /// <summary>
        /// Used for Dm and Dr in FMC groups, for the Dmr delta, and for the volumetric diagonal.
        /// </summary>
        private IPositionAccessor GetDepthMeasure()
        {
            return GetDistancePositionAccessor(AxisType.VolumetricDepth, PositionType.Measure);
        }

        private IPositionAccessor GetDepthReference()
        {
            return GetDistancePositionAccessor(AxisType.VolumetricDepth, PositionType.Reference);
        }

        private SimpleDeltaCursorPositionPair GetDepthDelta()
        {
            return GetDistanceDeltaNumericProperty(AxisType.VolumetricDepth);
        }

        /// <summary>
        /// A reading with no value: NaN, NotApplicable.
        /// </summary>
        private sealed class NotApplicableReadingAccessor : BasicNumericReadingAccessor
        {
            internal NotApplicableReadingAccessor() : base(() => double.NaN) { }
            protected override ReadingStatus GetReadingStatus() => ReadingStatus.NotApplicable;
        }
    }
}
