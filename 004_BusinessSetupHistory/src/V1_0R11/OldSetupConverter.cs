/*
 * Converts a V1_0R10 business setup object graph into the matching V1_0R11 types by building a new
 * target object for each source object it reaches. The BusinessSetup overload is the entry point:
 * it calls one Convert overload per property, and each of those calls further overloads for nested
 * objects, lists and enum values, so control walks the tree depth-first. Each class and list
 * overload returns null for null input, and each list keeps the count and order of its source.
 * Enum values are mapped by building a BaseUtil.Net bidirectional enum dictionary on every call.
 * The class has no fields and shares no state between calls, so calls can be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R11
{
    /// <summary>
    /// Every member is named Convert and differs only by parameter type, so the C# compiler picks
    /// the overload from the static type of each argument, including inside Select method groups. A
    /// source property whose type has no matching overload makes the call fail to compile unless
    /// some other overload accepts that type, so a new nested type needs its own overload here.
    /// </summary>
    internal static class OldSetupConverter
    {
        #region Setup

        /// <summary>
        /// Entry point for the whole graph. Each nested setup goes through the overload for its
        /// type, while AcquisitionRate and InterleaveEnabled are assigned as they are. An object
        /// initializer runs its assignments in the written order, so the three technologies are
        /// converted first, then context groups, specimen, mechanics, data area, outputs, storage
        /// type and version. If any nested call throws, the exception leaves this method and no
        /// partial BusinessSetup is returned.
        /// </summary>
        public static Setup.BusinessSetup Convert(V1_0R10.Setup.BusinessSetup setup)
        {
            // A missing setup yields null rather than an empty BusinessSetup, so callers must
            // check the result. The same null-in, null-out rule applies to every reference-type
            // overload below, which is why nested nulls stay null all the way down instead of
            // becoming default objects.
            if (setup == null)
            {
                return null;
            }
            return new Setup.BusinessSetup
            {
                ConventionalTechnology = Convert(setup.ConventionalTechnology),
                PhasedArrayTechnology = Convert(setup.PhasedArrayTechnology),
                FullMatrixCaptureTechnology = Convert(setup.FullMatrixCaptureTechnology),
                ContextGroupSetups = Convert(setup.ContextGroupSetups),
                SpecimenSetup = Convert(setup.SpecimenSetup),
                MechanicalSetup = Convert(setup.MechanicalSetup),
                DataAreaSetup = Convert(setup.DataAreaSetup),
                OutputSetup = Convert(setup.OutputSetup),
                AcquisitionRate = setup.AcquisitionRate,
                InterleaveEnabled = setup.InterleaveEnabled,
                DataStorageType = Convert(setup.DataStorageType),
                CreationVersion = Convert(setup.CreationVersion),
            };
        }

        #endregion
        #region Setup.Conventional

        /// <summary>
        /// Only the connector list is carried over. A null Connectors list stays null and an empty
        /// one becomes a new empty list, so the result can tell "no list" apart from "list with no
        /// connectors" the same way the source could.
        /// </summary>
        public static Setup.Conventional.ConventionalTechnologySetup Convert(V1_0R10.Setup.Conventional.ConventionalTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalTechnologySetup
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        /// <summary>
        /// Maps each connector in order through the single-connector overload below, which the
        /// compiler selects for the Select method group from the element type. Example: a source
        /// list [a, null, b] becomes [a', null, b'] with three items, because the element overload
        /// turns null into null instead of skipping it. ToList runs the conversion at once, so the
        /// returned list does not change if the source list is changed later.
        /// </summary>
        public static List<Setup.Conventional.ConventionalConnectorSetup> Convert(List<V1_0R10.Setup.Conventional.ConventionalConnectorSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier, PulserVoltage, PulserIndex and ReceiverIndex are copied unchanged. The two
        /// probe properties are converted each on its own, so if both referred to one source object
        /// they end up as two separate new objects, and a later change to one no longer shows in
        /// the other.
        /// </summary>
        public static Setup.Conventional.ConventionalConnectorSetup Convert(V1_0R10.Setup.Conventional.ConventionalConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalConnectorSetup
            {
                Identifier = setup.Identifier,
                ProbePulser = Convert(setup.ProbePulser),
                ProbeReceiver = Convert(setup.ProbeReceiver),
                PulserVoltage = setup.PulserVoltage,
                PulserIndex = setup.PulserIndex,
                ReceiverIndex = setup.ReceiverIndex,
            };
        }

        /// <summary>
        /// Pulser, Wedge and ProbeType go through their overloads while IsIntegratedWedge is copied
        /// as a plain value. The wedge is converted whatever IsIntegratedWedge says, so a source
        /// probe that carries both the flag and a wedge keeps both after conversion.
        /// </summary>
        public static Setup.Conventional.ConventionalProbeSetup Convert(V1_0R10.Setup.Conventional.ConventionalProbeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalProbeSetup
            {
                Pulser = Convert(setup.Pulser),
                Wedge = Convert(setup.Wedge),
                ProbeType = Convert(setup.ProbeType),
                IsIntegratedWedge = setup.IsIntegratedWedge
            };
        }

        /// <summary>
        /// Model name, series, serial number and frequency are copied unchanged. RectangularElement
        /// and RoundElement are converted independently, and whichever is null in the source stays
        /// null; nothing here requires that exactly one of the two shapes is present.
        /// </summary>
        public static Setup.Conventional.ConventionalTransducerSetup Convert(V1_0R10.Setup.Conventional.ConventionalTransducerSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalTransducerSetup
            {
                ModelName = setup.ModelName,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                Frequency = setup.Frequency,
                RectangularElement = Convert(setup.RectangularElement),
                RoundElement = Convert(setup.RoundElement)
            };
        }

        /// <summary>
        /// Length and Width are copied with no unit change and no range check, so a zero or
        /// negative size passes through as it was.
        /// </summary>
        public static Setup.Conventional.ConventionalRectangularElementSetup Convert(V1_0R10.Setup.Conventional.ConventionalRectangularElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalRectangularElementSetup
            {
                Length = setup.Length,
                Width = setup.Width
            };
        }

        /// <summary>
        /// Diameter is copied with no check, the same way the rectangular shape copies its sizes.
        /// </summary>
        public static Setup.Conventional.ConventionalRoundElementSetup Convert(V1_0R10.Setup.Conventional.ConventionalRoundElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalRoundElementSetup
            {
                Diameter = setup.Diameter
            };
        }

        /// <summary>
        /// Most wedge dimensions and angles are copied unchanged; only WaveType, an enum value, and
        /// Offset, a nested object, need their own overloads. No field is derived from another, so
        /// every value in the result comes straight from the matching source field, and values that
        /// disagree in the source still disagree afterwards.
        /// </summary>
        public static Setup.Conventional.ConventionalWedgeSetup Convert(V1_0R10.Setup.Conventional.ConventionalWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalWedgeSetup
            {
                ModelName = setup.ModelName,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                Angle = setup.Angle,
                Delay = setup.Delay,
                Length = setup.Length,
                Width = setup.Width,
                Height = setup.Height,
                WaveType = Convert(setup.WaveType),
                Velocity = setup.Velocity,
                Offset = Convert(setup.Offset),
                WedgeAngle = setup.WedgeAngle,
                Inset = setup.Inset,
            };
        }

        /// <summary>
        /// Builds a new BaseUtil.Net builder, fills it with AutomaticFill, builds the dictionary
        /// with throwOnEnumMismatch set to false and uses it for this one value. Nothing is cached,
        /// so each wave type converted anywhere in the graph repeats this construction. How a value
        /// present in only one of the two enums is treated is decided by that builder, not by this
        /// method.
        /// </summary>
        public static Setup.Enums.WaveType Convert(V1_0R10.Setup.Enums.WaveType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.WaveType, Setup.Enums.WaveType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Copies the Primary, Secondary and Tertiary offsets. The phased-array branch has its own
        /// offset type and overload with the same three components; a field added to one of them is
        /// not picked up by the other.
        /// </summary>
        public static Setup.Conventional.ConventionalWedgeOffsetSetup Convert(V1_0R10.Setup.Conventional.ConventionalWedgeOffsetSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalWedgeOffsetSetup
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary
            };
        }

        /// <summary>
        /// The input is an enum value and cannot be null, so unlike the class overloads there is no
        /// null check; the mapping uses the same per-call dictionary construction as the wave type
        /// overload.
        /// </summary>
        public static Setup.Enums.ProbeType Convert(V1_0R10.Setup.Enums.ProbeType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.ProbeType, Setup.Enums.ProbeType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }
        #endregion
        #region Setup.PhasedArray
        /// <summary>
        /// Mirrors the conventional technology overload: only the connector list is carried, and it
        /// goes through the phased-array list overload because the element type differs.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayTechnologySetup Convert(V1_0R10.Setup.PhasedArray.PhasedArrayTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayTechnologySetup
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        /// <summary>
        /// Same order-preserving mapping as the conventional connector list: null gives null, an
        /// empty list gives a new empty list, and a null element stays a null element at the same
        /// position.
        /// </summary>
        public static List<Setup.PhasedArray.PhasedArrayConnectorSetup> Convert(List<V1_0R10.Setup.PhasedArray.PhasedArrayConnectorSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Probe and Adapter are converted; PulseSafety, PulserVoltage and ElementOffset are copied
        /// unchanged. The adapter converts its own connector lists, so the walk can go from a
        /// connector into an adapter and back into the connector overloads. No record of visited
        /// objects is kept, so an object reached along two paths becomes two separate new
        /// instances.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayConnectorSetup Convert(V1_0R10.Setup.PhasedArray.PhasedArrayConnectorSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayConnectorSetup
            {
                Identifier = setup.Identifier,
                Probe = Convert(setup.Probe),
                Adapter = Convert(setup.Adapter),
                PulseSafety = setup.PulseSafety,
                PulserVoltage = setup.PulserVoltage,
                ElementOffset = setup.ElementOffset,
            };
        }

        /// <summary>
        /// Pulser and Receiver are converted separately, and Wedge and DualWedge are both converted
        /// whatever IsIntegratedWedge or ProbeType hold, so the converted probe keeps every branch
        /// the source carried. ProbeType and Orientation are enum values mapped through their own
        /// dictionaries.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayProbeSetup Convert(V1_0R10.Setup.PhasedArray.PhasedArrayProbeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayProbeSetup
            {
                ProbeType = Convert(setup.ProbeType),
                IsIntegratedWedge = setup.IsIntegratedWedge,
                Pulser = Convert(setup.Pulser),
                Receiver = Convert(setup.Receiver),
                Wedge = Convert(setup.Wedge),
                DualWedge = Convert(setup.DualWedge),
                Orientation = Convert(setup.Orientation)
            };
        }

        /// <summary>
        /// Kept apart from the conventional ProbeType overload because source and target enum types
        /// differ; the per-call dictionary construction is the same.
        /// </summary>
        public static Setup.Enums.PhasedArrayProbeType Convert(V1_0R10.Setup.Enums.PhasedArrayProbeType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.PhasedArrayProbeType, Setup.Enums.PhasedArrayProbeType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// PrimaryAxis, SecondaryAxis and Elements go through their overloads; Model, series,
        /// serial number, ProgrammationDate, Frequency, Elevation and Housing are assigned
        /// directly. If a directly assigned value is a reference type, the new transducer refers to
        /// the same instance as the old one, because only the Convert calls create new objects.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayTransducerSetup Convert(V1_0R10.Setup.PhasedArray.PhasedArrayTransducerSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayTransducerSetup
            {
                Model = setup.Model,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                ProgrammationDate = setup.ProgrammationDate,
                Frequency = setup.Frequency,
                PrimaryAxis = Convert(setup.PrimaryAxis),
                SecondaryAxis = Convert(setup.SecondaryAxis),
                Elements = Convert(setup.Elements),
                Elevation = setup.Elevation,
                Housing = setup.Housing,
            };
        }

        /// <summary>
        /// Only Type needs mapping; CasingLength, ElementGap, ElementLength, ElementQuantity and
        /// ReferencePoint are copied unchanged. Nothing is recomputed from the other values, so a
        /// layout whose numbers do not agree with one another in the source keeps that disagreement
        /// in the result.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayAxisLayoutSetup Convert(V1_0R10.Setup.PhasedArray.PhasedArrayAxisLayoutSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayAxisLayoutSetup
            {
                Type = Convert(setup.Type),
                CasingLength = setup.CasingLength,
                ElementGap = setup.ElementGap,
                ElementLength = setup.ElementLength,
                ElementQuantity = setup.ElementQuantity,
                ReferencePoint = setup.ReferencePoint
            };
        }

        /// <summary>
        /// Maps the axis layout kind with a dictionary built for this call only; both axes of a
        /// transducer each build their own.
        /// </summary>
        public static Setup.Enums.PhasedArrayAxisLayoutType Convert(V1_0R10.Setup.Enums.PhasedArrayAxisLayoutType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.PhasedArrayAxisLayoutType, Setup.Enums.PhasedArrayAxisLayoutType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Keeps element order, so the position of an element in the converted list matches its
        /// position in the source even when its Number differs from that position. For example,
        /// elements numbered 3, 1, 2 stay in that order.
        /// </summary>
        public static List<Setup.PhasedArray.PhasedArrayElementSetup> Convert(List<V1_0R10.Setup.PhasedArray.PhasedArrayElementSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Enabled, Number, PrimaryIndex and SecondaryIndex are copied; no check ties Number to
        /// either index, and a disabled element is converted like any other rather than dropped.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayElementSetup Convert(V1_0R10.Setup.PhasedArray.PhasedArrayElementSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayElementSetup
            {
                Enabled = setup.Enabled,
                Number = setup.Number,
                PrimaryIndex = setup.PrimaryIndex,
                SecondaryIndex = setup.SecondaryIndex,
            };
        }

        /// <summary>
        /// Like the conventional wedge but with PocketDepth and no wave type, so Offset is the only
        /// nested conversion; all other values are copied unchanged.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayWedgeSetup Convert(V1_0R10.Setup.PhasedArray.PhasedArrayWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayWedgeSetup
            {
                Model = setup.Model,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                Angle = setup.Angle,
                Height = setup.Height,
                Length = setup.Length,
                Width = setup.Width,
                PocketDepth = setup.PocketDepth,
                Velocity = setup.Velocity,
                Offset = Convert(setup.Offset),
            };
        }

        /// <summary>
        /// Copies the three offset components for the phased-array wedge types; see the
        /// conventional offset overload for the matching fields.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayWedgeOffsetSetup Convert(V1_0R10.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayWedgeOffsetSetup
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary
            };
        }

        /// <summary>
        /// Damping, RoofAngle, SquintAngle and TransducerSeparation are copied along with the
        /// identity, angle, size and velocity values. Offset is the only nested conversion, chosen
        /// by the static type of the source property.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayDualWedgeSetup Convert(V1_0R10.Setup.PhasedArray.PhasedArrayDualWedgeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayDualWedgeSetup
            {
                Model = setup.Model,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                Damping = setup.Damping,
                Angle = setup.Angle,
                RoofAngle = setup.RoofAngle,
                SquintAngle = setup.SquintAngle,
                Height = setup.Height,
                Length = setup.Length,
                Width = setup.Width,
                TransducerSeparation = setup.TransducerSeparation,
                Velocity = setup.Velocity,
                Offset = Convert(setup.Offset),
            };
        }

        /// <summary>
        /// Maps the probe orientation with a dictionary built on each call; the value type input
        /// needs no null check.
        /// </summary>
        public static Setup.Enums.ProbeOrientation Convert(V1_0R10.Setup.Enums.ProbeOrientation setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.ProbeOrientation, Setup.Enums.ProbeOrientation>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Model is copied; the two connector lists are converted through the list overloads chosen
        /// by their element types, each returning null for null and keeping order and count.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayAdapterSetup Convert(V1_0R10.Setup.PhasedArray.PhasedArrayAdapterSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PhasedArray.PhasedArrayAdapterSetup
            {
                Model = setup.Model,
                PhasedArrayConnectorSetups = Convert(setup.PhasedArrayConnectorSetups),
                ConventionalConnectorSetups = Convert(setup.ConventionalConnectorSetups)
            };
        }
        #endregion
        #region Setup.TotalFocusingMethod
        /// <summary>
        /// The settings list and the context group list are converted independently. Identifiers on
        /// both sides are copied unchanged, so a group whose FullMatrixCaptureSettingsIdentifier
        /// equals a settings Identifier in the source still equals it after conversion.
        /// </summary>
        public static Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup Convert(V1_0R10.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup
            {
                SettingsSetups = Convert(setup.SettingsSetups),
                ContextGroupSetups = Convert(setup.ContextGroupSetups),
            };
        }

        /// <summary>
        /// Converts each settings entry in order; null list gives null, null entries stay null at
        /// the same position.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> Convert(List<V1_0R10.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Pulsers and Receivers are assigned directly, not converted; if they are reference-type
        /// collections, the converted settings share them with the source, so changing one after
        /// conversion changes the other. The remaining values, including TFMEnvelopeEnabled, are
        /// copied unchanged.
        /// </summary>
        public static Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup Convert(V1_0R10.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup
            {
                Identifier = setup.Identifier,
                AnalogGain = setup.AnalogGain,
                ConnectorIdentifier = setup.ConnectorIdentifier,
                PulseWidth = setup.PulseWidth,
                PulserFrequency = setup.PulserFrequency,
                Pulsers = setup.Pulsers,
                Receivers = setup.Receivers,
                TFMEnvelopeEnabled = setup.TFMEnvelopeEnabled,
            };
        }

        /// <summary>
        /// Converts each context group in order through the group overload below, keeping count and
        /// null entries.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> Convert(List<V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ContextSetups and ComputationZoneSetup go through their overloads, RectificationType and
        /// InspectionTechnique are mapped as enum values, and the wave type and sound velocity
        /// properties each use the overload matching their type. Gain, HasAReferenceGain and
        /// ReferenceGain are copied as a set; the flag is not used to clear ReferenceGain, so a
        /// stored reference gain survives even when HasAReferenceGain is false. Pulsers and
        /// Receivers are assigned directly, as in the settings overload.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups Convert(V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups
            {
                Identifier = setup.Identifier,
                IndexOffset = setup.IndexOffset,
                ScanOffset = setup.ScanOffset,
                ContextSetups = Convert(setup.ContextSetups),
                ComputationZoneSetup = Convert(setup.ComputationZoneSetup),
                FullMatrixCaptureSettingsIdentifier = setup.FullMatrixCaptureSettingsIdentifier,
                Pulsers = setup.Pulsers,
                Receivers = setup.Receivers,
                RectificationType = Convert(setup.RectificationType),
                WaveTypesInTransmission = Convert(setup.WaveTypesInTransmission),
                WaveTypesInReception = Convert(setup.WaveTypesInReception),
                InspectionTechnique = Convert(setup.InspectionTechnique),
                Gain = setup.Gain,
                HasAReferenceGain = setup.HasAReferenceGain,
                ReferenceGain = setup.ReferenceGain,
                SoundVelocities = Convert(setup.SoundVelocities),
                ScattererAngle = setup.ScattererAngle,
                IsScattererDirectional = setup.IsScattererDirectional,
            };
        }

        /// <summary>
        /// Converts each TFM context in order; an empty list gives a new empty list.
        /// </summary>
        public static List<Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> Convert(List<V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Offsets, the depth interval bounds and GainOffset are copied unchanged;
        /// DepthOffsetIntervalMin is not checked against DepthOffsetIntervalMax, so a reversed
        /// interval is carried over as it was.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup Convert(V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup
            {
                Identifier = setup.Identifier,
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset,
                DepthOffsetIntervalMin = setup.DepthOffsetIntervalMin,
                DepthOffsetIntervalMax = setup.DepthOffsetIntervalMax,
                GainOffset = setup.GainOffset,
            };
        }

        /// <summary>
        /// The nine scan, index and depth interval values are copied one for one. A step of zero or
        /// a minimum above its maximum is not rejected here; those values reach the result exactly
        /// as stored.
        /// </summary>
        public static Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup Convert(V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup
            {
                ScanOffsetIntervalMin = setup.ScanOffsetIntervalMin,
                ScanOffsetIntervalStep = setup.ScanOffsetIntervalStep,
                ScanoffsetIntervalMax = setup.ScanoffsetIntervalMax,
                IndexOffsetIntervalMin = setup.IndexOffsetIntervalMin,
                IndexOffsetIntervalStep = setup.IndexOffsetIntervalStep,
                IndexOffsetIntervalMax = setup.IndexOffsetIntervalMax,
                DepthOffsetIntervalMin = setup.DepthOffsetIntervalMin,
                DepthOffsetIntervalStep = setup.DepthOffsetIntervalStep,
                DepthOffsetIntervalMax = setup.DepthOffsetIntervalMax
            };
        }

        /// <summary>
        /// Maps the rectification kind; the same overload serves the TFM group and the general
        /// context group, since both pass the same source enum type.
        /// </summary>
        public static Setup.Enums.RectificationType Convert(V1_0R10.Setup.Enums.RectificationType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.RectificationType, Setup.Enums.RectificationType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps each wave type through the single-value overload, so a list of n wave types builds
        /// n separate dictionaries; order and count are kept and a null list gives null. The
        /// elements are enum values, so no element can be null.
        /// </summary>
        public static List<Setup.Enums.WaveType> Convert(List<V1_0R10.Setup.Enums.WaveType> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The TFM inspection technique has its own enum types and therefore its own overload,
        /// separate from the general InspectionTechnique mapping further down.
        /// </summary>
        public static Setup.Enums.TotalFocusingMethodInspectionTechnique Convert(V1_0R10.Setup.Enums.TotalFocusingMethodInspectionTechnique setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.TotalFocusingMethodInspectionTechnique, Setup.Enums.TotalFocusingMethodInspectionTechnique>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Converts each sound velocity entry in order, keeping null entries as null.
        /// </summary>
        public static List<Setup.SoundVelocitySetup> Convert(List<V1_0R10.Setup.SoundVelocitySetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// WaveType is mapped and TotalVelocity copied, so the velocity stays paired with the same
        /// wave kind as in the source.
        /// </summary>
        public static Setup.SoundVelocitySetup Convert(V1_0R10.Setup.SoundVelocitySetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.SoundVelocitySetup
            {
                WaveType = Convert(setup.WaveType),
                TotalVelocity = setup.TotalVelocity
            };
        }
        #endregion
        #region Setup.ContextGroupSetup

        /// <summary>
        /// Converts the top-level context groups in order; the group overload below does the work
        /// for each entry.
        /// </summary>
        public static List<Setup.ContextGroupSetup> Convert(List<V1_0R10.Setup.ContextGroupSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Scalar values such as Gain, AScanStart, AScanRange, SoundVelocity, PulseWidth and
        /// AveragingFactor are copied unchanged; enum-typed properties are mapped through their
        /// dictionaries; filter, contexts, beams, calibration and alarms go through their own
        /// overloads. The conventional, sectorial, linear and compound beam setups are converted
        /// independently of BeamFormationType, so the result keeps whichever of them the source
        /// had. ConnectorIdentifier is copied, so it matches a connector Identifier after
        /// conversion exactly when it did before.
        /// </summary>
        public static Setup.ContextGroupSetup Convert(V1_0R10.Setup.ContextGroupSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.ContextGroupSetup
            {
                ID = setup.ID,
                Gain = setup.Gain,
                HasAReferenceGain = setup.HasAReferenceGain,
                ReferenceGain = setup.ReferenceGain,
                AScanStart = setup.AScanStart,
                AScanRange = setup.AScanRange,
                AScanExtraRangeType = Convert(setup.AScanExtraRangeType),
                WedgeDelay = setup.WedgeDelay,
                SoundVelocity = setup.SoundVelocity,
                PulseWidth = setup.PulseWidth,
                RejectionLevel = setup.RejectionLevel,
                ReferenceAmplitude = setup.ReferenceAmplitude,
                AScanPointQuantity = setup.AScanPointQuantity,
                IsVideoFilterEnabled = setup.IsVideoFilterEnabled,
                AveragingFactor = setup.AveragingFactor,
                TransceiverMode = Convert(setup.TransceiverMode),
                RectificationType = Convert(setup.RectificationType),
                Filter = Convert(setup.Filter),
                WaveType = Convert(setup.WaveType),
                GroupTechnology = Convert(setup.GroupTechnology),
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ConnectorTechnology = Convert(setup.ConnectorTechnology),
                ContextSetups = Convert(setup.ContextSetups),
                ConventionalBeamSetup = Convert(setup.ConventionalBeamSetup),
                SectorialBeamSetup = Convert(setup.SectorialBeamSetup),
                LinearBeamSetup = Convert(setup.LinearBeamSetup),
                CompoundBeamSetup = Convert(setup.CompoundBeamSetup),
                BeamFormationType = Convert(setup.BeamFormationType),
                PulseWidthType = Convert(setup.PulseWidthType),
                AScanSynchronization = setup.AScanSynchronization,
                CalibrationState = Convert(setup.CalibrationState),
                Alarms = Convert(setup.Alarms),
                IsAutoNumberOfPoints = setup.IsAutoNumberOfPoints,
                InspectionTechnique = Convert(setup.InspectionTechnique)
            };
        }

        /// <summary>
        /// Maps the A-scan extra range kind; the target enum name is spelled AscanExtraRangeType on
        /// both sides.
        /// </summary>
        public static Setup.Enums.AscanExtraRangeType Convert(V1_0R10.Setup.Enums.AscanExtraRangeType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.AscanExtraRangeType, Setup.Enums.AscanExtraRangeType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps the transceiver mode of a context group with a dictionary built for this call.
        /// </summary>
        public static Setup.Enums.TransceiverMode Convert(V1_0R10.Setup.Enums.TransceiverMode setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.TransceiverMode, Setup.Enums.TransceiverMode>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Type is mapped; LowerCutoffFrequency, UpperCutoffFrequency, CenterFreq and
        /// HasTofdCustomization are copied without checking that the lower cutoff is below the
        /// upper one.
        /// </summary>
        public static Setup.FilterSetup Convert(V1_0R10.Setup.FilterSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.FilterSetup
            {
                Type = Convert(setup.Type),
                LowerCutoffFrequency = setup.LowerCutoffFrequency,
                UpperCutoffFrequency = setup.UpperCutoffFrequency,
                CenterFreq = setup.CenterFreq,
                HasTofdCustomization = setup.HasTofdCustomization
            };
        }

        /// <summary>
        /// Maps the filter kind; each filter conversion builds one dictionary for this value.
        /// </summary>
        public static Setup.Enums.FilterType Convert(V1_0R10.Setup.Enums.FilterType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.FilterType, Setup.Enums.FilterType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Serves every property whose source type is the old Technology enum; which properties
        /// those are is decided by the compiler from their declared types.
        /// </summary>
        public static Setup.Enums.Technology Convert(V1_0R10.Setup.Enums.Technology setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.Technology, Setup.Enums.Technology>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }
        #endregion
        #region Setup.ContextGroupSetup.ContextSetup

        /// <summary>
        /// Converts each context in order, so a context's position in its group is the same after
        /// conversion.
        /// </summary>
        public static List<Setup.ContextSetup> Convert(List<V1_0R10.Setup.ContextSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateSetups and TimeCorrectedGainCurve are converted, and SumGainMode is mapped;
        /// BeamDelay, GainOffset, SumGain, SkewAngle and both offsets are copied. SumGain is copied
        /// as it is whatever the mapped SumGainMode becomes.
        /// </summary>
        public static Setup.ContextSetup Convert(V1_0R10.Setup.ContextSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.ContextSetup
            {
                ID = setup.ID,
                GateSetups = Convert(setup.GateSetups),
                BeamDelay = setup.BeamDelay,
                GainOffset = setup.GainOffset,
                SumGain = setup.SumGain,
                SumGainMode = Convert(setup.SumGainMode),
                SkewAngle = setup.SkewAngle,
                TimeCorrectedGainCurve = Convert(setup.TimeCorrectedGainCurve),
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset
            };
        }

        /// <summary>
        /// Converts each gate in order; null entries stay null at the same position.
        /// </summary>
        public static List<Setup.GateSetup> Convert(List<V1_0R10.Setup.GateSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The four gate enum properties each build their own dictionary.
        /// SynchronizationSourceGateId is copied as a value; nothing here looks it up among the
        /// converted gates, so it keeps referring to whatever ID it held in the source.
        /// </summary>
        public static Setup.GateSetup Convert(V1_0R10.Setup.GateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.GateSetup
            {
                ID = setup.ID,
                IsEnabled = setup.IsEnabled,
                Start = setup.Start,
                Width = setup.Width,
                Threshold = setup.Threshold,
                EventType = Convert(setup.EventType),
                PeakType = Convert(setup.PeakType),
                SignalPolarity = Convert(setup.SignalPolarity),
                ConfigurationType = Convert(setup.ConfigurationType),
                SynchronizationSourceGateId = setup.SynchronizationSourceGateId
            };
        }

        /// <summary>
        /// Non-nullable gate event mapping; the nullable overload further down uses the same
        /// dictionary construction for values that may be absent.
        /// </summary>
        public static Setup.Enums.GateEventType Convert(V1_0R10.Setup.Enums.GateEventType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.GateEventType, Setup.Enums.GateEventType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps the gate peak kind with a dictionary built on each call.
        /// </summary>
        public static Setup.Enums.GatePeakType Convert(V1_0R10.Setup.Enums.GatePeakType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.GatePeakType, Setup.Enums.GatePeakType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps the gate signal polarity with a dictionary built on each call.
        /// </summary>
        public static Setup.Enums.GateSignalPolarity Convert(V1_0R10.Setup.Enums.GateSignalPolarity setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.GateSignalPolarity, Setup.Enums.GateSignalPolarity>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Used both for a gate's ConfigurationType and for a gate output's GateConfiguration
        /// wherever their source type is this enum.
        /// </summary>
        public static Setup.Enums.GateConfigurationType Convert(V1_0R10.Setup.Enums.GateConfigurationType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.GateConfigurationType, Setup.Enums.GateConfigurationType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps the sum gain mode of a context; SumGain itself is copied separately in the context
        /// overload.
        /// </summary>
        public static Setup.Enums.SumGainMode Convert(V1_0R10.Setup.Enums.SumGainMode setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.SumGainMode, Setup.Enums.SumGainMode>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// TCGIndex and IsSynchro are copied; Points become a new list through the point overload.
        /// No sorting is done, so points at times 20, 0 and 10 stay in that order.
        /// </summary>
        public static Setup.TimeCorrectedGainCurveSetup Convert(V1_0R10.Setup.TimeCorrectedGainCurveSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TimeCorrectedGainCurveSetup
            {
                TCGIndex = setup.TCGIndex,
                Points = Convert(setup.Points),
                IsSynchro = setup.IsSynchro
            };
        }

        /// <summary>
        /// Converts each TCG point in order; the list is never sorted or deduplicated, so two
        /// points with the same time both survive.
        /// </summary>
        public static List<Setup.TimeCorrectedGainPointSetup> Convert(List<V1_0R10.Setup.TimeCorrectedGainPointSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Time and Gain are copied as a pair with no unit change.
        /// </summary>
        public static Setup.TimeCorrectedGainPointSetup Convert(V1_0R10.Setup.TimeCorrectedGainPointSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.TimeCorrectedGainPointSetup
            {
                Time = setup.Time,
                Gain = setup.Gain
            };
        }

        /// <summary>
        /// RefractedAngle and both offsets are copied unchanged.
        /// </summary>
        public static Setup.Conventional.ConventionalBeamSetup Convert(V1_0R10.Setup.Conventional.ConventionalBeamSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Conventional.ConventionalBeamSetup
            {
                RefractedAngle = setup.RefractedAngle,
                PrimaryOffset = setup.PrimaryOffset,
                SecondaryOffset = setup.SecondaryOffset,
            };
        }

        /// <summary>
        /// The angle range, step, first element, aperture and focus depth are copied as stored
        /// numbers; FocusingDepthType is mapped. No beams are expanded or validated here, so a step
        /// of zero or a first angle above the last one passes through.
        /// </summary>
        public static Setup.FocalLaws.SectorialBeamFormationSetup Convert(V1_0R10.Setup.FocalLaws.SectorialBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.FocalLaws.SectorialBeamFormationSetup
            {
                FirstBeamRefractedAngle = setup.FirstBeamRefractedAngle,
                LastBeamRefractedAngle = setup.LastBeamRefractedAngle,
                BeamRefractedAngleStep = setup.BeamRefractedAngleStep,
                FirstElement = setup.FirstElement,
                ElementAperture = setup.ElementAperture,
                FocusDepth = setup.FocusDepth,
                FocusingDepthType = Convert(setup.FocusingDepthType)
            };
        }

        /// <summary>
        /// Shared by the sectorial, linear and compound beam setups; each of them builds its own
        /// dictionary when converted.
        /// </summary>
        public static Setup.Enums.FocusingDepthType Convert(V1_0R10.Setup.Enums.FocusingDepthType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.FocusingDepthType, Setup.Enums.FocusingDepthType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Element range, aperture, step, refracted angle and focus depth are copied; only
        /// FocusingDepthType needs mapping.
        /// </summary>
        public static Setup.FocalLaws.LinearBeamFormationSetup Convert(V1_0R10.Setup.FocalLaws.LinearBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.FocalLaws.LinearBeamFormationSetup
            {
                FirstElement = setup.FirstElement,
                LastElement = setup.LastElement,
                ElementAperture = setup.ElementAperture,
                ElementStep = setup.ElementStep,
                BeamRefractedAngle = setup.BeamRefractedAngle,
                FocusDepth = setup.FocusDepth,
                FocusingDepthType = Convert(setup.FocusingDepthType)
            };
        }

        /// <summary>
        /// Combines the element range of the linear setup with the angle range of the sectorial
        /// one; every value is copied unchanged except FocusingDepthType.
        /// </summary>
        public static Setup.FocalLaws.CompoundBeamFormationSetup Convert(V1_0R10.Setup.FocalLaws.CompoundBeamFormationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.FocalLaws.CompoundBeamFormationSetup
            {
                FirstElement = setup.FirstElement,
                LastElement = setup.LastElement,
                ElementAperture = setup.ElementAperture,
                FirstBeamRefractedAngle = setup.FirstBeamRefractedAngle,
                LastBeamRefractedAngle = setup.LastBeamRefractedAngle,
                BeamRefractedAngleStep = setup.BeamRefractedAngleStep,
                FocusDepth = setup.FocusDepth,
                FocusingDepthType = Convert(setup.FocusingDepthType),
            };
        }

        /// <summary>
        /// Maps the beam formation kind; the beam setups themselves are converted independently of
        /// this value.
        /// </summary>
        public static Setup.Enums.BeamFormationType Convert(V1_0R10.Setup.Enums.BeamFormationType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.BeamFormationType, Setup.Enums.BeamFormationType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps the pulse width kind; PulseWidth is copied separately as a number.
        /// </summary>
        public static Setup.Enums.PulseWidthType Convert(V1_0R10.Setup.Enums.PulseWidthType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.PulseWidthType, Setup.Enums.PulseWidthType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// The four calibration records are converted each on its own; a null record stays null, so
        /// a missing calibration does not turn into one with IsCalibrated set to false.
        /// </summary>
        public static Setup.Calibration.CalibrationStateSetup Convert(V1_0R10.Setup.Calibration.CalibrationStateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Calibration.CalibrationStateSetup
            {
                VelocityCalibration = Convert(setup.VelocityCalibration),
                WedgeDelayCalibration = Convert(setup.WedgeDelayCalibration),
                SensitivityCalibration = Convert(setup.SensitivityCalibration),
                TimeCorrectedGainCalibration = Convert(setup.TimeCorrectedGainCalibration)
            };
        }

        /// <summary>
        /// Carries only IsCalibrated for the velocity calibration.
        /// </summary>
        public static Setup.Calibration.VelocityCalibrationSetup Convert(V1_0R10.Setup.Calibration.VelocityCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Calibration.VelocityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Carries only IsCalibrated for the wedge delay calibration.
        /// </summary>
        public static Setup.Calibration.WedgeDelayCalibrationSetup Convert(V1_0R10.Setup.Calibration.WedgeDelayCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Calibration.WedgeDelayCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Carries only IsCalibrated for the sensitivity calibration.
        /// </summary>
        public static Setup.Calibration.SensitivityCalibrationSetup Convert(V1_0R10.Setup.Calibration.SensitivityCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Calibration.SensitivityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Carries only IsCalibrated for the TCG calibration.
        /// </summary>
        public static Setup.Calibration.TimeCorrectedGainCalibrationSetup Convert(V1_0R10.Setup.Calibration.TimeCorrectedGainCalibrationSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Calibration.TimeCorrectedGainCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Converts each alarm in order, keeping null entries at their positions.
        /// </summary>
        public static List<Setup.Alarm.AlarmSetup> Convert(List<V1_0R10.Setup.Alarm.AlarmSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// FirstCondition and SecondCondition are both converted, and SecondOperator is mapped,
        /// even when SecondConditionEnabled is false, so the result mirrors the source.
        /// CountToRaise, Delay and HoldTime are copied; LedOutputs, AlarmOutputs and BuzzerOutput
        /// are assigned directly, so if any is a reference type it is shared with the source alarm.
        /// </summary>
        public static Setup.Alarm.AlarmSetup Convert(V1_0R10.Setup.Alarm.AlarmSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Alarm.AlarmSetup
            {
                ID = setup.ID,
                IsEnabled = setup.IsEnabled,
                FirstCondition = Convert(setup.FirstCondition),
                SecondConditionEnabled = setup.SecondConditionEnabled,
                SecondCondition = Convert(setup.SecondCondition),
                SecondOperator = Convert(setup.SecondOperator),
                CountToRaise = setup.CountToRaise,
                Delay = setup.Delay,
                HoldTime = setup.HoldTime,
                LedOutputs = setup.LedOutputs,
                AlarmOutputs = setup.AlarmOutputs,
                BuzzerOutput = setup.BuzzerOutput,
            };
        }

        /// <summary>
        /// Holds a gate condition and a thickness condition side by side; both are converted and
        /// neither is cleared based on the other.
        /// </summary>
        public static Setup.Alarm.AlarmConditionSetup Convert(V1_0R10.Setup.Alarm.AlarmConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Alarm.AlarmConditionSetup
            {
                GateCondition = Convert(setup.GateCondition),
                ThicknessCondition = Convert(setup.ThicknessCondition)
            };
        }

        /// <summary>
        /// GateID is copied and the two enum values are mapped; the gate ID is not checked against
        /// existing gates.
        /// </summary>
        public static Setup.Alarm.GateConditionSetup Convert(V1_0R10.Setup.Alarm.GateConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Alarm.GateConditionSetup
            {
                GateID = setup.GateID,
                SignalState = Convert(setup.SignalState),
                LimitType = Convert(setup.LimitType)
            };
        }

        /// <summary>
        /// Maps the gate signal state used by alarm gate conditions.
        /// </summary>
        public static Setup.Enums.AlarmGateSignalState Convert(V1_0R10.Setup.Enums.AlarmGateSignalState setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.AlarmGateSignalState, Setup.Enums.AlarmGateSignalState>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps the amplitude limit kind of an alarm gate condition; the thickness condition uses a
        /// separate limit enum.
        /// </summary>
        public static Setup.Enums.AlarmAmplitudeLimitType Convert(V1_0R10.Setup.Enums.AlarmAmplitudeLimitType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.AlarmAmplitudeLimitType, Setup.Enums.AlarmAmplitudeLimitType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// The two event types go through whichever GateEventType overload matches their declared
        /// type, nullable or not; LimitType is mapped through the thickness limit enum.
        /// FirstGateID, SecondGateID and Limit are copied unchanged.
        /// </summary>
        public static Setup.Alarm.ThicknessConditionSetup Convert(V1_0R10.Setup.Alarm.ThicknessConditionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Alarm.ThicknessConditionSetup
            {
                FirstGateID = setup.FirstGateID,
                FirstEventType = Convert(setup.FirstEventType),
                SecondGateID = setup.SecondGateID,
                SecondEventType = Convert(setup.SecondEventType),
                Limit = setup.Limit,
                LimitType = Convert(setup.LimitType),
            };
        }

        /// <summary>
        /// Lifts the gate event mapping to nullable values: null stays null, otherwise the
        /// contained value is mapped with a dictionary built for this call and the result is
        /// returned as a nullable. Example: an absent value gives an absent value, and a set value
        /// gives its mapped counterpart.
        /// </summary>
        public static Setup.Enums.GateEventType? Convert(V1_0R10.Setup.Enums.GateEventType? setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.GateEventType, Setup.Enums.GateEventType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup.Value);
        }

        /// <summary>
        /// Maps the limit kind used by thickness conditions.
        /// </summary>
        public static Setup.Enums.AlarmThicknessLimitType Convert(V1_0R10.Setup.Enums.AlarmThicknessLimitType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.AlarmThicknessLimitType, Setup.Enums.AlarmThicknessLimitType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps the operator that joins an alarm's two conditions; it is mapped even when the
        /// second condition is disabled.
        /// </summary>
        public static Setup.Enums.AlarmOperator Convert(V1_0R10.Setup.Enums.AlarmOperator setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.AlarmOperator, Setup.Enums.AlarmOperator>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// General inspection technique mapping for context groups, kept apart from the TFM
        /// inspection technique overload because the enum types differ.
        /// </summary>
        public static Setup.Enums.InspectionTechnique Convert(V1_0R10.Setup.Enums.InspectionTechnique setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.InspectionTechnique, Setup.Enums.InspectionTechnique>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }
        #endregion
        #region Setup.SpecimenSetup

        /// <summary>
        /// Plate, Pipe and Bar are all converted whatever PartType says, so every shape present in
        /// the source is present in the result.
        /// </summary>
        public static Setup.SpecimenSetup Convert(V1_0R10.Setup.SpecimenSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.SpecimenSetup
            {
                PartType = Convert(setup.PartType),
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe),
                Bar = Convert(setup.Bar)
            };
        }

        /// <summary>
        /// Maps the part type; it does not select which of the shapes gets converted.
        /// </summary>
        public static Setup.Enums.PartType Convert(V1_0R10.Setup.Enums.PartType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.PartType, Setup.Enums.PartType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Material, Weld and Counterbores go through their overloads; Thickness, Length and Width
        /// are copied unchanged.
        /// </summary>
        public static Setup.PlateSetup Convert(V1_0R10.Setup.PlateSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PlateSetup
            {
                Material = Convert(setup.Material),
                Thickness = setup.Thickness,
                Length = setup.Length,
                Width = setup.Width,
                Weld = Convert(setup.Weld),
                Counterbores = Convert(setup.Counterbores)
            };
        }

        /// <summary>
        /// Key, the two wave velocities, density and both attenuation coefficients are copied; no
        /// physical range check is made.
        /// </summary>
        public static Setup.MaterialSetup Convert(V1_0R10.Setup.MaterialSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.MaterialSetup
            {
                Key = setup.Key,
                LongitudinalWaveVelocity = setup.LongitudinalWaveVelocity,
                ShearWaveVelocity = setup.ShearWaveVelocity,
                Density = setup.Density,
                LongitudinalWaveAttenuationCoefficient = setup.LongitudinalWaveAttenuationCoefficient,
                ShearWaveAttenuationCoefficient = setup.ShearWaveAttenuationCoefficient
            };
        }

        /// <summary>
        /// If the weld and its part share one material object in the source, each gets its own new
        /// copy, since each Convert call creates a new instance. The four weld sections go through
        /// the overloads for their types; Offset is copied.
        /// </summary>
        public static Setup.WeldSetup Convert(V1_0R10.Setup.WeldSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.WeldSetup
            {
                Material = Convert(setup.Material),
                WeldType = Convert(setup.WeldType),
                WeldSymmetry = Convert(setup.WeldSymmetry),
                Offset = setup.Offset,
                Fill = Convert(setup.Fill),
                HotPass = Convert(setup.HotPass),
                LandForCrossPenetration = Convert(setup.LandForCrossPenetration),
                Root = Convert(setup.Root)
            };
        }

        /// <summary>
        /// Maps the weld type with a dictionary built for this call.
        /// </summary>
        public static Setup.Enums.WeldType Convert(V1_0R10.Setup.Enums.WeldType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.WeldType, Setup.Enums.WeldType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps the weld symmetry with a dictionary built for this call.
        /// </summary>
        public static Setup.Enums.WeldSymmetry Convert(V1_0R10.Setup.Enums.WeldSymmetry setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.WeldSymmetry, Setup.Enums.WeldSymmetry>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Angle and Height are copied for sections described by an angle.
        /// </summary>
        public static Setup.AngularWeldSectionSetup Convert(V1_0R10.Setup.AngularWeldSectionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.AngularWeldSectionSetup
            {
                Angle = setup.Angle,
                Height = setup.Height
            };
        }

        /// <summary>
        /// Height is the only value carried for a plain weld section.
        /// </summary>
        public static Setup.WeldSectionSetup Convert(V1_0R10.Setup.WeldSectionSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.WeldSectionSetup
            {
                Height = setup.Height
            };
        }

        /// <summary>
        /// Converts each counterbore in order; the same list overload serves plates and pipes.
        /// </summary>
        public static List<Setup.CounterboreSetup> Convert(List<V1_0R10.Setup.CounterboreSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Type is mapped; the three slope values are copied unchanged.
        /// </summary>
        public static Setup.CounterboreSetup Convert(V1_0R10.Setup.CounterboreSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.CounterboreSetup
            {
                Type = Convert(setup.Type),
                SlopeOffset = setup.SlopeOffset,
                SlopeWidth = setup.SlopeWidth,
                SlopeHeight = setup.SlopeHeight,
            };
        }

        /// <summary>
        /// Maps the counterbore kind with a dictionary built on each call.
        /// </summary>
        public static Setup.Enums.CounterboreType Convert(V1_0R10.Setup.Enums.CounterboreType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.CounterboreType, Setup.Enums.CounterboreType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Material, ScanOrientation, Weld and Counterbores go through their overloads; InnerRadius
        /// and OuterRadius are copied without checking that the inner radius is the smaller one.
        /// </summary>
        public static Setup.PipeSetup Convert(V1_0R10.Setup.PipeSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.PipeSetup
            {
                Material = Convert(setup.Material),
                InnerRadius = setup.InnerRadius,
                OuterRadius = setup.OuterRadius,
                Length = setup.Length,
                AngularOpening = setup.AngularOpening,
                ScanOrientation = Convert(setup.ScanOrientation),
                Weld = Convert(setup.Weld),
                Counterbores = Convert(setup.Counterbores)
            };
        }

        /// <summary>
        /// Shared by pipe and bar conversions, each building its own dictionary.
        /// </summary>
        public static Setup.Enums.ScanOrientation Convert(V1_0R10.Setup.Enums.ScanOrientation setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.ScanOrientation, Setup.Enums.ScanOrientation>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Material and ScanOrientation are converted; Radius and Length are copied unchanged.
        /// </summary>
        public static Setup.BarSetup Convert(V1_0R10.Setup.BarSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.BarSetup
            {
                Material = Convert(setup.Material),
                Radius = setup.Radius,
                Length = setup.Length,
                ScanOrientation = Convert(setup.ScanOrientation)
            };
        }
        #endregion
        #region Setup.MechanicalSetup

        /// <summary>
        /// The three lists and InspectionType are converted independently; no cross-check between
        /// encoders and inspection encoders is made here.
        /// </summary>
        public static Setup.MechanicalSetup Convert(V1_0R10.Setup.MechanicalSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.MechanicalSetup
            {
                ProbePositioningSetups = Convert(setup.ProbePositioningSetups),
                EncoderSetups = Convert(setup.EncoderSetups),
                InspectionType = Convert(setup.InspectionType),
                InspectionEncoderSetups = Convert(setup.InspectionEncoderSetups)
            };
        }

        /// <summary>
        /// Converts each probe positioning entry in order, keeping null entries.
        /// </summary>
        public static List<Setup.ProbePositioningSetup> Convert(List<V1_0R10.Setup.ProbePositioningSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// A positioning entry whose ConnectorIdentifier equals a connector Identifier in the
        /// source still equals it afterwards, because both values are copied unchanged. Offsets,
        /// SkewAngle and IsReceiver are copied as well.
        /// </summary>
        public static Setup.ProbePositioningSetup Convert(V1_0R10.Setup.ProbePositioningSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.ProbePositioningSetup
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset,
                SkewAngle = setup.SkewAngle,
                IsReceiver = setup.IsReceiver
            };
        }

        /// <summary>
        /// Converts each encoder in order; an empty list gives a new empty list.
        /// </summary>
        public static List<Setup.EncoderSetup> Convert(List<V1_0R10.Setup.EncoderSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Identifier, Resolution and ResetOtherEncoderOnCount are copied; EncoderType, Polarity
        /// and DirectionMode are mapped through their own dictionaries.
        /// </summary>
        public static Setup.EncoderSetup Convert(V1_0R10.Setup.EncoderSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.EncoderSetup
            {
                Identifier = setup.Identifier,
                EncoderType = Convert(setup.EncoderType),
                Resolution = setup.Resolution,
                Polarity = Convert(setup.Polarity),
                DirectionMode = Convert(setup.DirectionMode),
                ResetOtherEncoderOnCount = setup.ResetOtherEncoderOnCount
            };
        }

        /// <summary>
        /// Maps the encoder type with a dictionary built on each call.
        /// </summary>
        public static Setup.Enums.EncoderType Convert(V1_0R10.Setup.Enums.EncoderType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.EncoderType, Setup.Enums.EncoderType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps encoder polarity with a dictionary built on each call.
        /// </summary>
        public static Setup.Enums.Polarity Convert(V1_0R10.Setup.Enums.Polarity setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.Polarity, Setup.Enums.Polarity>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps the encoder direction mode with a dictionary built on each call.
        /// </summary>
        public static Setup.Enums.DirectionMode Convert(V1_0R10.Setup.Enums.DirectionMode setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.DirectionMode, Setup.Enums.DirectionMode>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Maps the inspection type of the mechanical setup.
        /// </summary>
        public static Setup.Enums.InspectionType Convert(V1_0R10.Setup.Enums.InspectionType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.InspectionType, Setup.Enums.InspectionType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }

        /// <summary>
        /// Converts each inspection encoder entry in order.
        /// </summary>
        public static List<Setup.InspectionEncoderSetup> Convert(List<V1_0R10.Setup.InspectionEncoderSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Axis is mapped; EncoderIdentifier is copied, so it matches an encoder Identifier after
        /// conversion exactly when it did before.
        /// </summary>
        public static Setup.InspectionEncoderSetup Convert(V1_0R10.Setup.InspectionEncoderSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.InspectionEncoderSetup
            {
                Axis = Convert(setup.Axis),
                EncoderIdentifier = setup.EncoderIdentifier,
            };
        }

        /// <summary>
        /// Maps the encoder axis with a dictionary built on each call.
        /// </summary>
        public static Setup.Enums.EncoderAxis Convert(V1_0R10.Setup.Enums.EncoderAxis setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.EncoderAxis, Setup.Enums.EncoderAxis>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }
        #endregion
        #region Setup.DataAreaSetup

        /// <summary>
        /// ScanStart, ScanEnd and ScanResolution are copied with no check that the start is below
        /// the end or that the resolution is positive.
        /// </summary>
        public static Setup.DataAreaSetup Convert(V1_0R10.Setup.DataAreaSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.DataAreaSetup
            {
                ScanStart = setup.ScanStart,
                ScanEnd = setup.ScanEnd,
                ScanResolution = setup.ScanResolution
            };
        }
        #endregion
        #region Setup.Outputs

        /// <summary>
        /// Only the context group output list is carried over.
        /// </summary>
        public static Setup.Outputs.OutputSetup Convert(V1_0R10.Setup.Outputs.OutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Outputs.OutputSetup
            {
                ContextGroupOutputSetups = Convert(setup.ContextGroupOutputSetups)
            };
        }

        /// <summary>
        /// Converts each group output in order, keeping null entries.
        /// </summary>
        public static List<Setup.Outputs.ContextGroupOutputSetup> Convert(List<V1_0R10.Setup.Outputs.ContextGroupOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// ContextOutputSetups is converted; ID and WedgeDelay are copied unchanged.
        /// </summary>
        public static Setup.Outputs.ContextGroupOutputSetup Convert(V1_0R10.Setup.Outputs.ContextGroupOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Outputs.ContextGroupOutputSetup
            {
                ContextOutputSetups = Convert(setup.ContextOutputSetups),
                ID = setup.ID,
                WedgeDelay = setup.WedgeDelay
            };
        }

        /// <summary>
        /// Converts each context output in order, keeping null entries.
        /// </summary>
        public static List<Setup.Outputs.ContextOutputSetup> Convert(List<V1_0R10.Setup.Outputs.ContextOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// The gate, emitter element and receiver element lists are converted; the requested and
        /// programmed A-scan start and range are copied side by side, and neither pair is
        /// recomputed from the other.
        /// </summary>
        public static Setup.Outputs.ContextOutputSetup Convert(V1_0R10.Setup.Outputs.ContextOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Outputs.ContextOutputSetup
            {
                GateOutputSetups = Convert(setup.GateOutputSetups),
                EmitterElementOutputSetups = Convert(setup.EmitterElementOutputSetups),
                ReceiverElementOutputSetups = Convert(setup.ReceiverElementOutputSetups),
                ID = setup.ID,
                RequestedAScanStart = setup.RequestedAScanStart,
                RequestedAScanRange = setup.RequestedAScanRange,
                ProgrammedAScanStart = setup.ProgrammedAScanStart,
                ProgrammedAScanRange = setup.ProgrammedAScanRange,
                BeamDelay = setup.BeamDelay
            };
        }

        /// <summary>
        /// Converts each gate output in order.
        /// </summary>
        public static List<Setup.Outputs.GateOutputSetup> Convert(List<V1_0R10.Setup.Outputs.GateOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// GateConfiguration is mapped; ID, GateEnabled, GateStart, GateRange and Threshold are
        /// copied unchanged.
        /// </summary>
        public static Setup.Outputs.GateOutputSetup Convert(V1_0R10.Setup.Outputs.GateOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Outputs.GateOutputSetup
            {
                ID = setup.ID,
                GateEnabled = setup.GateEnabled,
                GateConfiguration = Convert(setup.GateConfiguration),
                GateStart = setup.GateStart,
                GateRange = setup.GateRange,
                Threshold = setup.Threshold
            };
        }

        /// <summary>
        /// Shared by the emitter and receiver element output lists, each converted separately.
        /// </summary>
        public static List<Setup.Outputs.ElementOutputSetup> Convert(List<V1_0R10.Setup.Outputs.ElementOutputSetup> setup)
        {
            if (setup == null)
            {
                return null;
            }
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Delay, Index and State are all assigned directly; State does not go through an enum
        /// overload, so the two State properties must have assignment-compatible types.
        /// </summary>
        public static Setup.Outputs.ElementOutputSetup Convert(V1_0R10.Setup.Outputs.ElementOutputSetup setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Outputs.ElementOutputSetup
            {
                Delay = setup.Delay,
                Index = setup.Index,
                State = setup.State
            };
        }
        #endregion
        #region Enums

        /// <summary>
        /// Maps the data storage type of the top-level setup.
        /// </summary>
        public static Setup.Enums.DataStorageType Convert(V1_0R10.Setup.Enums.DataStorageType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Enums.DataStorageType, Setup.Enums.DataStorageType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }
        #endregion

        /// <summary>
        /// Major, Minor and Build are copied and Type goes through the nested BuildType mapping.
        /// Example: Major 1, Minor 0, Build 5 stay 1, 0 and 5.
        /// </summary>
        public static Setup.Version Convert(V1_0R10.Setup.Version setup)
        {
            if (setup == null)
            {
                return null;
            }
            return new Setup.Version
            {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build
            };
        }

        /// <summary>
        /// BuildType is nested inside each Version class, so its overload names the nested types on
        /// both sides; the dictionary construction is the same as for the other enums.
        /// </summary>
        public static Setup.Version.BuildType Convert(V1_0R10.Setup.Version.BuildType setup)
        {
            return new BaseUtil.Net.BidirectionalEnumDictionaryBuilder<V1_0R10.Setup.Version.BuildType, Setup.Version.BuildType>()
                                                                           .AutomaticFill()
                                                                           .BuildBidirectionalDictionary(throwOnEnumMismatch: false)
                                                                           .Convert(setup);
        }
    }
}
