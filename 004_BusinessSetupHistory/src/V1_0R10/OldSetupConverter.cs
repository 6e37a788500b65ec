/*
 * Builds a complete V1_0R10 business setup from a V1_0R9 one by walking the source object tree
 * from the root down. The root Convert calls one Convert overload per child. Each overload makes a
 * new V1_0R10 object, copies scalar properties across and recurses into nested objects, lists and
 * enums; the compiler picks the overload from the static V1_0R9 type of the argument. A null
 * object or null list comes back as null, so an absent branch in the source stays absent in the
 * result. Enum values are mapped through a bidirectional enum dictionary built afresh on each
 * call. The class keeps no state, so calls can run in any order, and every target property set
 * here is read from the source except TFMEnvelopeEnabled, which is always set to false.
 */
using BaseUtil.Net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BusinessSetupHistory.V1_0R10
{
    /// <summary>
    /// Holds only static Convert overloads and no fields, so conversions share nothing and need no
    /// setup or call order. Callers normally enter through the BusinessSetup overload and reach the
    /// rest by recursion, but each overload is public to the assembly and can convert a subtree on
    /// its own. Adding a property to a V1_0R10 type means adding its assignment to the matching
    /// overload here; otherwise the converted object keeps that property's default.
    /// </summary>
    internal static class OldSetupConverter
    {
        /// <summary>
        /// Entry point for a whole setup. It returns a new V1_0R10 root whose three technology
        /// branches, context groups, specimen, mechanical, data area, output, storage type and
        /// creation version are each converted by their own overload. The call graph is a tree
        /// walk, so the work grows with the size of the source setup.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.BusinessSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.BusinessSetup setup)
        {
            // A null root yields null instead of an empty setup, so callers must check the result
            // the same way they checked the input.
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.BusinessSetup()
            {
                // Every branch is converted independently. If the source has no phased array
                // technology, for example, PhasedArrayTechnology becomes null while the others are
                // filled. AcquisitionRate and InterleaveEnabled are the only root values assigned
                // directly, without an overload.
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
                CreationVersion = Convert(setup.CreationVersion)
            };
        }

        #region Conventional
        /// <summary>
        /// Converts the conventional technology branch, which holds only its connector list. The
        /// list overload below does the per-connector work.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalTechnologySetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.Conventional.ConventionalTechnologySetup setup)
        {
            // A missing conventional technology returns null, so the root's ConventionalTechnology
            // stays null too.
            if (setup == null)
                return null;
            return new global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalTechnologySetup()
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        /// <summary>
        /// Converts a conventional connector list. The same overload also serves the
        /// ConventionalConnectorSetups list inside a phased array adapter, so changes here affect
        /// both places.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalConnectorSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.Conventional.ConventionalConnectorSetup> setup)
        {
            // A null list returns null, not an empty list, which keeps "not set" distinct from
            // "set but empty".
            if (setup == null)
                return null;
            // Select keeps the source order and count and calls the per-connector overload on each
            // item. A null item maps to a null item rather than being dropped, so [A, null, B]
            // becomes [A', null, B'], and an empty list becomes a new empty list.
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one conventional connector. The pulser and receiver probes each go through the
        /// probe overload, and the voltage and the pulser and receiver indexes are copied
        /// unchanged.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalConnectorSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.Conventional.ConventionalConnectorSetup setup)
        {
            if (setup == null)
                return null;
            // ProbePulser and ProbeReceiver are converted separately, so if one is null in the
            // source only that side stays null in the result.
            return new global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalConnectorSetup()
            {
                Identifier = setup.Identifier,
                ProbePulser = Convert(setup.ProbePulser),
                ProbeReceiver = Convert(setup.ProbeReceiver),
                PulserVoltage = setup.PulserVoltage,
                PulserIndex = setup.PulserIndex,
                ReceiverIndex = setup.ReceiverIndex
            };
        }
        /// <summary>
        /// Converts a conventional probe. Its Pulser and Wedge go through the overloads matching
        /// their V1_0R9 types, and ProbeType goes through the enum mapping.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalProbeSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.Conventional.ConventionalProbeSetup setup)
        {
            if (setup == null)
                return null;
            return new global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalProbeSetup()
            {
                // IsIntegratedWedge is copied as is and is not checked against Wedge, so an
                // integrated-wedge flag with a null Wedge passes through unchanged.
                Pulser = Convert(setup.Pulser),
                Wedge = Convert(setup.Wedge),
                ProbeType = Convert(setup.ProbeType),
                IsIntegratedWedge = setup.IsIntegratedWedge,
            };
        }
        /// <summary>
        /// Converts a conventional transducer. It copies the identification fields (ModelName,
        /// Serie, SerialNumber) and Frequency, then converts both element shapes.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalTransducerSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.Conventional.ConventionalTransducerSetup setup)
        {
            if (setup == null)
                return null;
            return new global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalTransducerSetup()
            {
                // RectangularElement and RoundElement are converted independently. Whichever one
                // the source leaves null stays null, and if both are present both are kept;
                // nothing here picks one.
                ModelName = setup.ModelName,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                Frequency = setup.Frequency,
                RectangularElement = Convert(setup.RectangularElement),
                RoundElement = Convert(setup.RoundElement),
            };
        }
        /// <summary>
        /// Converts a rectangular element by copying Length and Width. A null source returns null,
        /// which is how an unused shape stays absent in the transducer.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalRectangularElementSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.Conventional.ConventionalRectangularElementSetup setup)
        {
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalRectangularElementSetup()
            {
                Length = setup.Length,
                Width = setup.Width,
            };
        }

        /// <summary>
        /// Converts a round element; Diameter is its only value.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalRoundElementSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.Conventional.ConventionalRoundElementSetup setup)
        {
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalRoundElementSetup()
            {
                Diameter = setup.Diameter,
            };
        }
        /// <summary>
        /// Converts a conventional wedge. Most values are copied; WaveType goes through the enum
        /// mapping and Offset through the conventional wedge offset overload.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalWedgeSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.Conventional.ConventionalWedgeSetup setup)
        {
            if (setup == null)
                return null;
            return new global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalWedgeSetup()
            {
                // The offset is a nested object, so a null Offset in the source gives a null
                // Offset here while the other wedge fields are still filled.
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
        /// Maps a WaveType value. A new BidirectionalEnumDictionaryBuilder from BaseUtil.Net is
        /// created, AutomaticFill fills the pairing between the two enum types, and Convert on the
        /// built dictionary returns the V1_0R10 counterpart. The dictionary is rebuilt on every
        /// call, including once per element when a wave type list is converted.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Enums.WaveType Convert(global::BusinessSetupHistory.V1_0R9.Setup.Enums.WaveType setup)
        {
            // The generic arguments fix the direction: V1_0R9 is the source side and V1_0R10 the
            // result, matching the method's parameter and return types.
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.WaveType, V1_0R10.Setup.Enums.WaveType>()
                                                            .AutomaticFill()
                                                            .BuildBidirectionalDictionary()
                                                            .Convert(setup);
        }
        /// <summary>
        /// Converts a conventional wedge offset by copying Primary, Secondary and Tertiary. It is a
        /// separate overload from the phased array offset because the two source types differ.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalWedgeOffsetSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.Conventional.ConventionalWedgeOffsetSetup setup)
        {
            if (setup == null)
                return null;
            return new global::BusinessSetupHistory.V1_0R10.Setup.Conventional.ConventionalWedgeOffsetSetup()
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary,
            };
        }
        /// <summary>
        /// Maps a conventional ProbeType through its own builder and dictionary, in the same way as
        /// the WaveType mapping. Being a value type, the enum has no null case to handle.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Enums.ProbeType Convert(global::BusinessSetupHistory.V1_0R9.Setup.Enums.ProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.ProbeType, V1_0R10.Setup.Enums.ProbeType>()
                                                                        .AutomaticFill()
                                                                        .BuildBidirectionalDictionary()
                                                                        .Convert(setup);
        }
        #endregion Conventional

        #region PhasedArray
        /// <summary>
        /// Converts the phased array technology branch. As in the conventional branch, only the
        /// connector list is carried, and the work is done per connector.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayTechnologySetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayTechnologySetup setup)
        {
            // A missing phased array branch returns null and so stays absent in the root.
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayTechnologySetup
            {
                Connectors = Convert(setup.Connectors)
            };
        }

        /// <summary>
        /// Converts the phased array connector list. It is reached from the technology branch and
        /// also from an adapter's PhasedArrayConnectorSetups, so connectors nested inside adapters
        /// get the same conversion.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayConnectorSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayConnectorSetup> setup)
        {
            if (setup == null)
                return null;
            // Select keeps order and count, and null items stay null through the per-connector
            // null check.
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one phased array connector. The probe and adapter go through their own
        /// overloads; Identifier, PulseSafety, PulserVoltage and ElementOffset are copied.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayConnectorSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayConnectorSetup setup)
        {
            if (setup == null)
                return null;

            // Converting Adapter recurses into its connector lists, which may contain connectors
            // with adapters of their own, so the conversion goes as deep as the source data nests.
            return new global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayConnectorSetup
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
        /// Converts a phased array probe. It maps ProbeType and Orientation through enum
        /// dictionaries and converts the pulser, receiver, wedge and dual wedge.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayProbeSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayProbeSetup setup)
        {
            if (setup == null)
                return null;

            // Wedge and DualWedge are converted independently, so a probe that has only one of
            // them keeps the other as null. IsIntegratedWedge is copied without being compared
            // with either.
            return new V1_0R10.Setup.PhasedArray.PhasedArrayProbeSetup
            {
                ProbeType = Convert(setup.ProbeType),
                IsIntegratedWedge = setup.IsIntegratedWedge,
                Pulser = Convert(setup.Pulser),
                Receiver = Convert(setup.Receiver),
                Wedge = Convert(setup.Wedge),
                DualWedge = Convert(setup.DualWedge),
                Orientation = Convert(setup.Orientation),
            };
        }
        /// <summary>
        /// Maps a PhasedArrayProbeType value through a freshly built bidirectional dictionary;
        /// AutomaticFill decides which values pair up.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Enums.PhasedArrayProbeType Convert(global::BusinessSetupHistory.V1_0R9.Setup.Enums.PhasedArrayProbeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.PhasedArrayProbeType, V1_0R10.Setup.Enums.PhasedArrayProbeType>()
                                                                        .AutomaticFill()
                                                                        .BuildBidirectionalDictionary()
                                                                        .Convert(setup);
        }
        /// <summary>
        /// Converts a phased array transducer. Identification fields, Frequency, Elevation and
        /// Housing are copied; both axis layouts and the element list go through their overloads.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayTransducerSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayTransducerSetup setup)
        {
            if (setup == null)
                return null;
            return new global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayTransducerSetup()
            {
                // ProgrammationDate is copied as is, in whatever type and value the source holds.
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
        /// Converts one axis layout. Type is mapped as an enum; casing length, element gap, element
        /// length, element quantity and ReferencePoint are copied.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayAxisLayoutSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayAxisLayoutSetup setup)
        {
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayAxisLayoutSetup()
            {
                // ElementQuantity is copied and not checked against the Elements list length on
                // the transducer, so any mismatch in the source carries over.
                Type = Convert(setup.Type),
                CasingLength = setup.CasingLength,
                ElementGap = setup.ElementGap,
                ElementLength = setup.ElementLength,
                ElementQuantity = setup.ElementQuantity,
                ReferencePoint = setup.ReferencePoint,
            };
        }
        /// <summary>
        /// Maps a PhasedArrayAxisLayoutType value. The builder runs once per axis converted, so
        /// once for PrimaryAxis and once for SecondaryAxis.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Enums.PhasedArrayAxisLayoutType Convert(global::BusinessSetupHistory.V1_0R9.Setup.Enums.PhasedArrayAxisLayoutType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.PhasedArrayAxisLayoutType, V1_0R10.Setup.Enums.PhasedArrayAxisLayoutType>()
                                                                                        .AutomaticFill()
                                                                                        .BuildBidirectionalDictionary()
                                                                                        .Convert(setup);
        }
        /// <summary>
        /// Converts the element list of a phased array transducer while keeping its order, which
        /// matters when elements are looked up by position rather than by Number.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayElementSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayElementSetup> setup)
        {
            if (setup == null)
                return null;
            // A null element stays a null element in the result, at the same index.
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one element. Enabled, Number, PrimaryIndex and SecondaryIndex are copied
        /// unchanged, so element numbering and grid positions are the same as in the source.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayElementSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayElementSetup setup)
        {
            if (setup == null)
                return null;
            return new global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayElementSetup()
            {
                Enabled = setup.Enabled,
                Number = setup.Number,
                PrimaryIndex = setup.PrimaryIndex,
                SecondaryIndex = setup.SecondaryIndex,
            };
        }
        /// <summary>
        /// Converts a phased array wedge. It copies identification, geometry, PocketDepth and
        /// Velocity, and converts Offset with the phased array offset overload.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayWedgeSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayWedgeSetup setup)
        {
            if (setup == null)
                return null;
            return new global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayWedgeSetup()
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
                Offset = Convert(setup.Offset)
            };
        }
        /// <summary>
        /// Converts a phased array wedge offset by copying the three offsets. Both the single wedge
        /// and the dual wedge use this overload.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup setup)
        {
            if (setup == null)
                return null;
            return new global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup()
            {
                Primary = setup.Primary,
                Secondary = setup.Secondary,
                Tertiary = setup.Tertiary,
            };
        }
        /// <summary>
        /// Converts a phased array dual wedge. It copies identification, Damping, the angles
        /// (Angle, RoofAngle, SquintAngle), dimensions, TransducerSeparation and Velocity, and
        /// converts Offset with the same overload the single wedge uses.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayDualWedgeSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayDualWedgeSetup setup)
        {
            if (setup == null)
                return null;
            return new global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayDualWedgeSetup()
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
                Offset = Convert(setup.Offset)
            };
        }
        /// <summary>
        /// Maps a ProbeOrientation value through a newly built dictionary.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Enums.ProbeOrientation Convert(global::BusinessSetupHistory.V1_0R9.Setup.Enums.ProbeOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.ProbeOrientation, V1_0R10.Setup.Enums.ProbeOrientation>()
                                                                                        .AutomaticFill()
                                                                                        .BuildBidirectionalDictionary()
                                                                                        .Convert(setup);
        }
        /// <summary>
        /// Converts an adapter. Model is copied; the phased array and conventional connector lists
        /// reuse the list overloads from the two technology branches, so adapter connectors look
        /// just like top-level ones after conversion.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayAdapterSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.PhasedArray.PhasedArrayAdapterSetup setup)
        {
            if (setup == null)
                return null;
            // Either connector list may be null independently and then stays null, while an empty
            // list stays empty.
            return new global::BusinessSetupHistory.V1_0R10.Setup.PhasedArray.PhasedArrayAdapterSetup()
            {
                Model = setup.Model,
                PhasedArrayConnectorSetups = Convert(setup.PhasedArrayConnectorSetups),
                ConventionalConnectorSetups = Convert(setup.ConventionalConnectorSetups)
            };
        }
        #endregion PhasedArray


        #region FullMatrixCapture
        /// <summary>
        /// Converts the full matrix capture branch: a list of settings and a list of context
        /// groups.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup setup)
        {
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup()
            {
                // ContextGroupSetups here holds TotalFocusingMethodContextGroupSetups elements, so
                // it resolves to the TFM list overload and not to the root's ContextGroupSetup
                // list overload, even though the property name is the same.
                SettingsSetups = Convert(setup.SettingsSetups),
                ContextGroupSetups = Convert(setup.ContextGroupSetups)
            };
        }

        /// <summary>
        /// Converts the full matrix capture settings list, keeping order and null items.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one settings entry. Identifier, AnalogGain, ConnectorIdentifier, PulseWidth,
        /// PulserFrequency, Pulsers and Receivers come from the source.
        /// </summary>
        public static V1_0R10.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup setup)
        {
            if (setup == null)
                return null;

            // TFMEnvelopeEnabled is the only property in this conversion set to a constant. Every
            // converted settings entry gets false whatever the rest of the source holds, so a
            // V1_0R9 setup always comes out with the envelope off.
            return new V1_0R10.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup()
            {
                Identifier = setup.Identifier,
                AnalogGain = setup.AnalogGain,
                ConnectorIdentifier = setup.ConnectorIdentifier,
                PulseWidth = setup.PulseWidth,
                PulserFrequency = setup.PulserFrequency,
                Pulsers = setup.Pulsers,
                Receivers = setup.Receivers,
                TFMEnvelopeEnabled = false
            };
        }
        /// <summary>
        /// Converts the TFM context group list, keeping order; null items stay null.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one TFM context group. Offsets, gains, the scatterer values and the pulser and
        /// receiver values are copied; contexts, the computation zone, rectification, wave types,
        /// technique and sound velocities go through their overloads.
        /// </summary>
        public static V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups Convert(global::BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup)
        {
            if (setup == null)
                return null;

            // FullMatrixCaptureSettingsIdentifier is copied unchanged, and so is the settings
            // Identifier it can be matched against, so matching a group to its settings by value
            // still works after conversion.
            return new global::BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups()
            {
                // HasAReferenceGain and ReferenceGain are copied as a pair without any check, so a
                // ReferenceGain value stays even when the flag is false.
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
        /// Converts the TFM context list of a group, keeping order and null items.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one TFM context by copying Identifier, the scan and index offsets, the depth
        /// interval bounds and GainOffset. The bounds are not compared, so a Min above Max in the
        /// source carries over.
        /// </summary>
        public static V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup setup)
        {
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup()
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
        /// Converts the computation zone by copying min, step and max for the scan, index and depth
        /// axes. The scan max property is spelled ScanoffsetIntervalMax on both sides, so the
        /// assignment compiles only while both types keep that spelling.
        /// </summary>
        public static V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup setup)
        {
            if (setup == null)
                return null;

            // The values are copied without checking them: a step of zero or a min greater than
            // max in the source reaches the result as is.
            return new global::BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup()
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
        /// Maps a RectificationType value. Both TFM context groups and ordinary context groups use
        /// this overload.
        /// </summary>
        public static V1_0R10.Setup.Enums.RectificationType Convert(global::BusinessSetupHistory.V1_0R9.Setup.Enums.RectificationType setup)
        {

            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.RectificationType, V1_0R10.Setup.Enums.RectificationType>()
                                                                                .AutomaticFill()
                                                                                .BuildBidirectionalDictionary()
                                                                                .Convert(setup);
        }
        /// <summary>
        /// Converts a list of WaveType values. Select calls the WaveType enum overload, so a new
        /// dictionary is built for each element; a list of three wave types builds three. Enum
        /// items cannot be null, so only the list itself has a null case.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.Enums.WaveType> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.Enums.WaveType> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Maps a TotalFocusingMethodInspectionTechnique value. This enum is separate from the
        /// InspectionTechnique enum used by ordinary context groups and has its own overload.
        /// </summary>
        public static V1_0R10.Setup.Enums.TotalFocusingMethodInspectionTechnique Convert(global::BusinessSetupHistory.V1_0R9.Setup.Enums.TotalFocusingMethodInspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.TotalFocusingMethodInspectionTechnique, V1_0R10.Setup.Enums.TotalFocusingMethodInspectionTechnique>()
                                                                                                .AutomaticFill()
                                                                                                .BuildBidirectionalDictionary()
                                                                                                .Convert(setup);
        }

        /// <summary>
        /// Converts a list of sound velocities, keeping order; a null entry stays null.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.SoundVelocitySetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.SoundVelocitySetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts one sound velocity. WaveType goes through the enum mapping and TotalVelocity is
        /// copied.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.SoundVelocitySetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.SoundVelocitySetup setup)
        {
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.SoundVelocitySetup()
            {
                WaveType = Convert(setup.WaveType),
                TotalVelocity = setup.TotalVelocity
            };
        }
        #endregion FullMatrixCapture

        #region ContextGroup
        /// <summary>
        /// Converts the root list of context groups, keeping order and null entries. Its element
        /// type is ContextGroupSetup, which is what separates it from the TFM context group list
        /// overload.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.ContextGroupSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.ContextGroupSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts one context group, the largest object here. Scalars such as gain, A-scan range,
        /// velocities and averaging are copied; enums, the filter, contexts, the four beam setups,
        /// calibration state and alarms go through their own overloads.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.ContextGroupSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.ContextGroupSetup setup)
        {
            if (setup == null)
                return null;

            // ConventionalBeamSetup, SectorialBeamSetup, LinearBeamSetup and CompoundBeamSetup are
            // converted independently of BeamFormationType. Each one that is null in the source
            // stays null, and nothing here clears the beam setups the type does not select.
            return new global::BusinessSetupHistory.V1_0R10.Setup.ContextGroupSetup
            {
                // HasAReferenceGain/ReferenceGain and IsAutoNumberOfPoints/AScanPointQuantity are
                // copied side by side, so whatever relation the source had between them is kept
                // and not recomputed.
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
        /// Maps an AscanExtraRangeType value through a new dictionary.
        /// </summary>
        public static V1_0R10.Setup.Enums.AscanExtraRangeType Convert(V1_0R9.Setup.Enums.AscanExtraRangeType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.AscanExtraRangeType, V1_0R10.Setup.Enums.AscanExtraRangeType>()
                                                                                        .AutomaticFill()
                                                                                        .BuildBidirectionalDictionary()
                                                                                        .Convert(setup);
        }
        /// <summary>
        /// Maps a TransceiverMode value through a new dictionary.
        /// </summary>
        public static V1_0R10.Setup.Enums.TransceiverMode Convert(V1_0R9.Setup.Enums.TransceiverMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.TransceiverMode, V1_0R10.Setup.Enums.TransceiverMode>()
                                                                                    .AutomaticFill()
                                                                                    .BuildBidirectionalDictionary()
                                                                                    .Convert(setup);
        }
        /// <summary>
        /// Converts a filter. Type is mapped as an enum; the cutoff frequencies, CenterFreq and
        /// HasTofdCustomization are copied. A null filter stays null on the context group.
        /// </summary>
        public static V1_0R10.Setup.FilterSetup Convert(V1_0R9.Setup.FilterSetup setup)
        {
            if (setup == null)
                return null;
            // The lower and upper cutoffs are copied without being compared, so their order is
            // whatever the source holds.
            return new V1_0R10.Setup.FilterSetup
            {
                Type = Convert(setup.Type),
                LowerCutoffFrequency = setup.LowerCutoffFrequency,
                UpperCutoffFrequency = setup.UpperCutoffFrequency,
                CenterFreq = setup.CenterFreq,
                HasTofdCustomization = setup.HasTofdCustomization,
            };
        }
        /// <summary>
        /// Maps a FilterType value.
        /// </summary>
        public static V1_0R10.Setup.Enums.FilterType Convert(V1_0R9.Setup.Enums.FilterType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.FilterType, V1_0R10.Setup.Enums.FilterType>()
                                                                                .AutomaticFill()
                                                                                .BuildBidirectionalDictionary()
                                                                                .Convert(setup);
        }
        /// <summary>
        /// Maps a Technology value. The context group uses it for both GroupTechnology and
        /// ConnectorTechnology, so each group builds two dictionaries for this enum.
        /// </summary>
        public static V1_0R10.Setup.Enums.Technology Convert(V1_0R9.Setup.Enums.Technology setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.Technology, V1_0R10.Setup.Enums.Technology>()
                                                                            .AutomaticFill()
                                                                            .BuildBidirectionalDictionary()
                                                                            .Convert(setup);
        }
        /// <summary>
        /// Converts the context list of a context group, keeping order and null entries.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.ContextSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.ContextSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one context. Its gate list, SumGainMode and time corrected gain curve go
        /// through overloads; ID, BeamDelay, GainOffset, SumGain, SkewAngle and the offsets are
        /// copied.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.ContextSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.ContextSetup setup)
        {
            if (setup == null)
                return null;

            // A null TimeCorrectedGainCurve gives a null curve, not a curve without points, so an
            // absent curve stays distinguishable from an empty one.
            return new global::BusinessSetupHistory.V1_0R10.Setup.ContextSetup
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
        /// Converts a context's gate list, keeping order. Gate position in the list may matter to
        /// code that reads it.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.GateSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.GateSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one gate. The four gate enums are mapped; ID, IsEnabled, Start, Width,
        /// Threshold and SynchronizationSourceGateId are copied.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.GateSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.GateSetup setup)
        {
            if (setup == null)
                return null;

            // SynchronizationSourceGateId is copied alongside the gate IDs it can refer to, so a
            // gate synchronized on another gate still points to the same ID after conversion.
            return new global::BusinessSetupHistory.V1_0R10.Setup.GateSetup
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
        /// Maps a non-nullable GateEventType value. The nullable overload further down performs the
        /// same mapping after its null check.
        /// </summary>
        public static V1_0R10.Setup.Enums.GateEventType Convert(V1_0R9.Setup.Enums.GateEventType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.GateEventType, V1_0R10.Setup.Enums.GateEventType>()
                                                                                    .AutomaticFill()
                                                                                    .BuildBidirectionalDictionary()
                                                                                    .Convert(setup);
        }
        /// <summary>
        /// Maps a GatePeakType value.
        /// </summary>
        public static V1_0R10.Setup.Enums.GatePeakType Convert(V1_0R9.Setup.Enums.GatePeakType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.GatePeakType, V1_0R10.Setup.Enums.GatePeakType>()
                                                                            .AutomaticFill()
                                                                            .BuildBidirectionalDictionary()
                                                                            .Convert(setup);
        }
        /// <summary>
        /// Maps a GateSignalPolarity value.
        /// </summary>
        public static V1_0R10.Setup.Enums.GateSignalPolarity Convert(V1_0R9.Setup.Enums.GateSignalPolarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.GateSignalPolarity, V1_0R10.Setup.Enums.GateSignalPolarity>()
                                                                            .AutomaticFill()
                                                                            .BuildBidirectionalDictionary()
                                                                            .Convert(setup);
        }
        /// <summary>
        /// Maps a GateConfigurationType value.
        /// </summary>
        public static V1_0R10.Setup.Enums.GateConfigurationType Convert(V1_0R9.Setup.Enums.GateConfigurationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.GateConfigurationType, V1_0R10.Setup.Enums.GateConfigurationType>()
                                                                      .AutomaticFill()
                                                                      .BuildBidirectionalDictionary()
                                                                      .Convert(setup);
        }
        /// <summary>
        /// Maps a SumGainMode value.
        /// </summary>
        public static V1_0R10.Setup.Enums.SumGainMode Convert(V1_0R9.Setup.Enums.SumGainMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.SumGainMode, V1_0R10.Setup.Enums.SumGainMode>()
                                                                      .AutomaticFill()
                                                                      .BuildBidirectionalDictionary()
                                                                      .Convert(setup);
        }
        /// <summary>
        /// Converts a time corrected gain curve. TCGIndex and IsSynchro are copied and the point
        /// list is converted in order.
        /// </summary>
        public static V1_0R10.Setup.TimeCorrectedGainCurveSetup Convert(V1_0R9.Setup.TimeCorrectedGainCurveSetup setup)
        {
            if (setup == null)
                return null;

            return new V1_0R10.Setup.TimeCorrectedGainCurveSetup
            {
                TCGIndex = setup.TCGIndex,
                Points = Convert(setup.Points),
                IsSynchro = setup.IsSynchro
            };
        }
        /// <summary>
        /// Converts the curve's point list. Select keeps the order, so a curve whose points are
        /// sorted by Time stays sorted and an unsorted one stays unsorted.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.TimeCorrectedGainPointSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.TimeCorrectedGainPointSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one curve point by copying Time and Gain.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.TimeCorrectedGainPointSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.TimeCorrectedGainPointSetup setup)
        {
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.TimeCorrectedGainPointSetup
            {
                Time = setup.Time,
                Gain = setup.Gain
            };

        }
        /// <summary>
        /// Converts a conventional beam by copying the refracted angle and the primary and
        /// secondary offsets.
        /// </summary>
        public static V1_0R10.Setup.Conventional.ConventionalBeamSetup Convert(V1_0R9.Setup.Conventional.ConventionalBeamSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.Conventional.ConventionalBeamSetup
            {
                RefractedAngle = setup.RefractedAngle,
                PrimaryOffset = setup.PrimaryOffset,
                SecondaryOffset = setup.SecondaryOffset
            };
        }
        /// <summary>
        /// Converts a sectorial beam formation. The angle range (first, last, step), first element,
        /// aperture and focus depth are copied and FocusingDepthType is mapped.
        /// </summary>
        public static V1_0R10.Setup.FocalLaws.SectorialBeamFormationSetup Convert(V1_0R9.Setup.FocalLaws.SectorialBeamFormationSetup setup)
        {
            if (setup == null)
                return null;
            // The angle range is not validated, so a zero step or a first angle past the last
            // comes across as is.
            return new V1_0R10.Setup.FocalLaws.SectorialBeamFormationSetup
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
        /// Maps a FocusingDepthType value. Sectorial, linear and compound beam formations all use
        /// it.
        /// </summary>
        public static V1_0R10.Setup.Enums.FocusingDepthType Convert(V1_0R9.Setup.Enums.FocusingDepthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.FocusingDepthType, V1_0R10.Setup.Enums.FocusingDepthType>()
                                                              .AutomaticFill()
                                                              .BuildBidirectionalDictionary()
                                                              .Convert(setup);
        }
        /// <summary>
        /// Converts a linear beam formation. The element range, aperture, ElementStep, refracted
        /// angle and focus depth are copied and FocusingDepthType is mapped.
        /// </summary>
        public static V1_0R10.Setup.FocalLaws.LinearBeamFormationSetup Convert(V1_0R9.Setup.FocalLaws.LinearBeamFormationSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.FocalLaws.LinearBeamFormationSetup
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
        /// Converts a compound beam formation, which combines an element range and aperture with a
        /// refracted angle range; every value is copied and only FocusingDepthType is mapped.
        /// </summary>
        public static V1_0R10.Setup.FocalLaws.CompoundBeamFormationSetup Convert(V1_0R9.Setup.FocalLaws.CompoundBeamFormationSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.FocalLaws.CompoundBeamFormationSetup
            {
                FirstElement = setup.FirstElement,
                LastElement = setup.LastElement,
                ElementAperture = setup.ElementAperture,
                FirstBeamRefractedAngle = setup.FirstBeamRefractedAngle,
                LastBeamRefractedAngle = setup.LastBeamRefractedAngle,
                BeamRefractedAngleStep = setup.BeamRefractedAngleStep,
                FocusDepth = setup.FocusDepth,
                FocusingDepthType = Convert(setup.FocusingDepthType)
            };
        }

        /// <summary>
        /// Maps a BeamFormationType value. The value comes straight from the source and is not
        /// derived from which beam setup is present.
        /// </summary>
        public static V1_0R10.Setup.Enums.BeamFormationType Convert(V1_0R9.Setup.Enums.BeamFormationType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.BeamFormationType, V1_0R10.Setup.Enums.BeamFormationType>()
                                                                      .AutomaticFill()
                                                                      .BuildBidirectionalDictionary()
                                                                      .Convert(setup);
        }
        /// <summary>
        /// Maps a PulseWidthType value.
        /// </summary>
        public static V1_0R10.Setup.Enums.PulseWidthType Convert(V1_0R9.Setup.Enums.PulseWidthType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.PulseWidthType, V1_0R10.Setup.Enums.PulseWidthType>()
                                                                      .AutomaticFill()
                                                                      .BuildBidirectionalDictionary()
                                                                      .Convert(setup);
        }
        /// <summary>
        /// Converts the calibration state. Its four calibrations are converted separately, so any
        /// that are null in the source stay null.
        /// </summary>
        public static V1_0R10.Setup.Calibration.CalibrationStateSetup Convert(V1_0R9.Setup.Calibration.CalibrationStateSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.Calibration.CalibrationStateSetup
            {
                VelocityCalibration = Convert(setup.VelocityCalibration),
                WedgeDelayCalibration = Convert(setup.WedgeDelayCalibration),
                SensitivityCalibration = Convert(setup.SensitivityCalibration),
                TimeCorrectedGainCalibration = Convert(setup.TimeCorrectedGainCalibration)
            };
        }
        /// <summary>
        /// Converts velocity calibration; IsCalibrated is its only value.
        /// </summary>
        public static V1_0R10.Setup.Calibration.VelocityCalibrationSetup Convert(V1_0R9.Setup.Calibration.VelocityCalibrationSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.Calibration.VelocityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }
        /// <summary>
        /// Converts wedge delay calibration; only IsCalibrated is carried.
        /// </summary>
        public static V1_0R10.Setup.Calibration.WedgeDelayCalibrationSetup Convert(V1_0R9.Setup.Calibration.WedgeDelayCalibrationSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.Calibration.WedgeDelayCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }
        /// <summary>
        /// Converts sensitivity calibration; only IsCalibrated is carried.
        /// </summary>
        public static V1_0R10.Setup.Calibration.SensitivityCalibrationSetup Convert(V1_0R9.Setup.Calibration.SensitivityCalibrationSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.Calibration.SensitivityCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }
        /// <summary>
        /// Converts time corrected gain calibration; only IsCalibrated is carried.
        /// </summary>
        public static V1_0R10.Setup.Calibration.TimeCorrectedGainCalibrationSetup Convert(V1_0R9.Setup.Calibration.TimeCorrectedGainCalibrationSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.Calibration.TimeCorrectedGainCalibrationSetup
            {
                IsCalibrated = setup.IsCalibrated
            };
        }

        /// <summary>
        /// Converts a context group's alarm list, keeping order and null entries.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.Alarm.AlarmSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.Alarm.AlarmSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one alarm. The two conditions and SecondOperator go through overloads; the
        /// enable flags, counts, timings and output values are copied.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.Alarm.AlarmSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.Alarm.AlarmSetup setup)
        {
            if (setup == null)
                return null;

            // SecondCondition is converted even when SecondConditionEnabled is false, so a
            // disabled second condition keeps its settings.
            return new global::BusinessSetupHistory.V1_0R10.Setup.Alarm.AlarmSetup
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
                BuzzerOutput = setup.BuzzerOutput
            };
        }
        /// <summary>
        /// Converts an alarm condition. GateCondition and ThicknessCondition are each converted,
        /// and either one may stay null while the other is set.
        /// </summary>
        public static V1_0R10.Setup.Alarm.AlarmConditionSetup Convert(V1_0R9.Setup.Alarm.AlarmConditionSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.Alarm.AlarmConditionSetup
            {
                GateCondition = Convert(setup.GateCondition),
                ThicknessCondition = Convert(setup.ThicknessCondition),
            };

        }
        /// <summary>
        /// Converts a gate condition. GateID is copied; SignalState and LimitType are mapped by the
        /// overloads matching their enum types.
        /// </summary>
        public static V1_0R10.Setup.Alarm.GateConditionSetup Convert(V1_0R9.Setup.Alarm.GateConditionSetup setup)
        {
            if (setup == null)
                return null;

            return new V1_0R10.Setup.Alarm.GateConditionSetup
            {
                GateID = setup.GateID,
                SignalState = Convert(setup.SignalState),
                LimitType = Convert(setup.LimitType),
            };
        }
        /// <summary>
        /// Maps an AlarmGateSignalState value.
        /// </summary>
        public static V1_0R10.Setup.Enums.AlarmGateSignalState Convert(V1_0R9.Setup.Enums.AlarmGateSignalState setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.AlarmGateSignalState, V1_0R10.Setup.Enums.AlarmGateSignalState>()
                                                                                .AutomaticFill()
                                                                                .BuildBidirectionalDictionary()
                                                                                .Convert(setup);
        }
        /// <summary>
        /// Maps an AlarmAmplitudeLimitType value. Thickness limits have their own overload further
        /// down, and the compiler picks between the two by the LimitType property's type.
        /// </summary>
        public static V1_0R10.Setup.Enums.AlarmAmplitudeLimitType Convert(V1_0R9.Setup.Enums.AlarmAmplitudeLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.AlarmAmplitudeLimitType, V1_0R10.Setup.Enums.AlarmAmplitudeLimitType>()
                                                                                .AutomaticFill()
                                                                                .BuildBidirectionalDictionary()
                                                                                .Convert(setup);
        }
        /// <summary>
        /// Converts a thickness condition. Gate IDs and Limit are copied, the event types and
        /// LimitType are mapped.
        /// </summary>
        public static V1_0R10.Setup.Alarm.ThicknessConditionSetup Convert(V1_0R9.Setup.Alarm.ThicknessConditionSetup setup)
        {
            if (setup == null)
                return null;

            // FirstEventType and SecondEventType resolve to the GateEventType overload that
            // matches their declared type, nullable or not.
            return new V1_0R10.Setup.Alarm.ThicknessConditionSetup
            {
                FirstGateID = setup.FirstGateID,
                FirstEventType = Convert(setup.FirstEventType),
                SecondGateID = setup.SecondGateID,
                SecondEventType = Convert(setup.SecondEventType),
                Limit = setup.Limit,
                LimitType = Convert(setup.LimitType)
            };

        }
        /// <summary>
        /// Maps a nullable GateEventType. An empty value returns null without building a
        /// dictionary; otherwise Value goes through the same builder chain as the non-nullable
        /// overload.
        /// </summary>
        public static V1_0R10.Setup.Enums.GateEventType? Convert(V1_0R9.Setup.Enums.GateEventType? setup)
        {
            // This check keeps a missing event type as null instead of turning it into a default
            // enum value.
            if (!setup.HasValue)
                return null;
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.GateEventType, V1_0R10.Setup.Enums.GateEventType>()
                                                            .AutomaticFill()
                                                            .BuildBidirectionalDictionary()
                                                            .Convert(setup.Value);
        }
        /// <summary>
        /// Maps an AlarmThicknessLimitType value.
        /// </summary>
        public static V1_0R10.Setup.Enums.AlarmThicknessLimitType Convert(V1_0R9.Setup.Enums.AlarmThicknessLimitType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.AlarmThicknessLimitType, V1_0R10.Setup.Enums.AlarmThicknessLimitType>()
                                                                                        .AutomaticFill()
                                                                                        .BuildBidirectionalDictionary()
                                                                                        .Convert(setup);
        }
        /// <summary>
        /// Maps an AlarmOperator value, used for an alarm's SecondOperator.
        /// </summary>
        public static V1_0R10.Setup.Enums.AlarmOperator Convert(V1_0R9.Setup.Enums.AlarmOperator setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.AlarmOperator, V1_0R10.Setup.Enums.AlarmOperator>()
                                                            .AutomaticFill()
                                                            .BuildBidirectionalDictionary()
                                                            .Convert(setup);
        }

        /// <summary>
        /// Maps an InspectionTechnique value for ordinary context groups. TFM groups use the
        /// separate TotalFocusingMethodInspectionTechnique overload.
        /// </summary>
        public static V1_0R10.Setup.Enums.InspectionTechnique Convert(V1_0R9.Setup.Enums.InspectionTechnique setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.InspectionTechnique, V1_0R10.Setup.Enums.InspectionTechnique>()
                                                                .AutomaticFill()
                                                                .BuildBidirectionalDictionary()
                                                                .Convert(setup);

        }
        /// <summary>
        /// Converts the specimen. PartType is mapped, and Plate, Pipe and Bar are converted
        /// regardless of which part type is selected, so any geometry present in the source is
        /// kept.
        /// </summary>
        public static V1_0R10.Setup.SpecimenSetup Convert(V1_0R9.Setup.SpecimenSetup setup)
        {
            if (setup == null)
                return null;

            return new V1_0R10.Setup.SpecimenSetup()
            {
                PartType = Convert(setup.PartType),
                Plate = Convert(setup.Plate),
                Pipe = Convert(setup.Pipe),
                Bar = Convert(setup.Bar)
            };
        }
        /// <summary>
        /// Maps a PartType value.
        /// </summary>
        public static V1_0R10.Setup.Enums.PartType Convert(V1_0R9.Setup.Enums.PartType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.PartType, V1_0R10.Setup.Enums.PartType>()
                                                            .AutomaticFill()
                                                            .BuildBidirectionalDictionary()
                                                            .Convert(setup);
        }
        /// <summary>
        /// Converts a plate. Material, Weld and Counterbores go through their overloads; Thickness,
        /// Length and Width are copied.
        /// </summary>
        public static V1_0R10.Setup.PlateSetup Convert(V1_0R9.Setup.PlateSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.PlateSetup()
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
        /// Converts a material by copying Key, both wave velocities, Density and both attenuation
        /// coefficients. Plates, pipes, bars and welds all reach it through their Material
        /// property.
        /// </summary>
        public static V1_0R10.Setup.MaterialSetup Convert(V1_0R9.Setup.MaterialSetup setup)
        {
            if (setup == null)
                return null;
            // Each call creates its own MaterialSetup, so if one V1_0R9 material instance is
            // referenced from several places, the result holds a separate V1_0R10 instance for
            // each place.
            return new V1_0R10.Setup.MaterialSetup()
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
        /// Converts a weld. Material, WeldType and WeldSymmetry are converted and Offset is copied;
        /// the four weld sections go through the AngularWeldSectionSetup or WeldSectionSetup
        /// overload that matches each one's type.
        /// </summary>
        public static V1_0R10.Setup.WeldSetup Convert(V1_0R9.Setup.WeldSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.WeldSetup()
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
        /// Maps a WeldType value.
        /// </summary>
        public static V1_0R10.Setup.Enums.WeldType Convert(V1_0R9.Setup.Enums.WeldType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.WeldType, V1_0R10.Setup.Enums.WeldType>()
                                                                        .AutomaticFill()
                                                                        .BuildBidirectionalDictionary()
                                                                        .Convert(setup);
        }
        /// <summary>
        /// Maps a WeldSymmetry value.
        /// </summary>
        public static V1_0R10.Setup.Enums.WeldSymmetry Convert(V1_0R9.Setup.Enums.WeldSymmetry setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.WeldSymmetry, V1_0R10.Setup.Enums.WeldSymmetry>()
                                                                        .AutomaticFill()
                                                                        .BuildBidirectionalDictionary()
                                                                        .Convert(setup);
        }
        /// <summary>
        /// Converts an angled weld section by copying Angle and Height.
        /// </summary>
        public static V1_0R10.Setup.AngularWeldSectionSetup Convert(V1_0R9.Setup.AngularWeldSectionSetup setup)
        {
            if (setup == null)
                return null;

            return new V1_0R10.Setup.AngularWeldSectionSetup
            {
                Angle = setup.Angle,
                Height = setup.Height
            };
        }
        /// <summary>
        /// Converts a weld section that has only a Height.
        /// </summary>
        public static V1_0R10.Setup.WeldSectionSetup Convert(V1_0R9.Setup.WeldSectionSetup setup)
        {
            if (setup == null)
                return null;

            return new V1_0R10.Setup.WeldSectionSetup
            {
                Height = setup.Height
            };
        }
        /// <summary>
        /// Converts a counterbore list, keeping order. Plates and pipes both use it.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.CounterboreSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.CounterboreSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one counterbore. Type is mapped; SlopeOffset, SlopeWidth and SlopeHeight are
        /// copied.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.CounterboreSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.CounterboreSetup setup)
        {
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.CounterboreSetup
            {
                Type = Convert(setup.Type),
                SlopeOffset = setup.SlopeOffset,
                SlopeWidth = setup.SlopeWidth,
                SlopeHeight = setup.SlopeHeight
            };

        }
        /// <summary>
        /// Maps a CounterboreType value.
        /// </summary>
        public static V1_0R10.Setup.Enums.CounterboreType Convert(V1_0R9.Setup.Enums.CounterboreType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.CounterboreType, V1_0R10.Setup.Enums.CounterboreType>()
                                                                    .AutomaticFill()
                                                                    .BuildBidirectionalDictionary()
                                                                    .Convert(setup);
        }
        /// <summary>
        /// Converts a pipe. Material, ScanOrientation, Weld and Counterbores go through overloads;
        /// the radii, Length and AngularOpening are copied.
        /// </summary>
        public static V1_0R10.Setup.PipeSetup Convert(V1_0R9.Setup.PipeSetup setup)
        {
            if (setup == null)
                return null;
            // InnerRadius and OuterRadius are copied without being compared, so their order is
            // whatever the source holds.
            return new V1_0R10.Setup.PipeSetup()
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
        /// Maps a ScanOrientation value. Pipes and bars both use it.
        /// </summary>
        public static V1_0R10.Setup.Enums.ScanOrientation Convert(V1_0R9.Setup.Enums.ScanOrientation setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.ScanOrientation, V1_0R10.Setup.Enums.ScanOrientation>()
                                                                    .AutomaticFill()
                                                                    .BuildBidirectionalDictionary()
                                                                    .Convert(setup);
        }
        /// <summary>
        /// Converts a bar. Material and ScanOrientation are converted and Radius and Length copied.
        /// </summary>
        public static V1_0R10.Setup.BarSetup Convert(V1_0R9.Setup.BarSetup setup)
        {
            if (setup == null)
                return null;

            return new V1_0R10.Setup.BarSetup()
            {
                Material = Convert(setup.Material),
                Radius = setup.Radius,
                Length = setup.Length,
                ScanOrientation = Convert(setup.ScanOrientation)
            };
        }

        /// <summary>
        /// Converts the mechanical setup. Its probe positioning, encoder and inspection encoder
        /// lists and the InspectionType enum are each converted separately.
        /// </summary>
        public static V1_0R10.Setup.MechanicalSetup Convert(V1_0R9.Setup.MechanicalSetup setup)
        {
            if (setup == null)
                return null;
            // The three lists are converted independently, so any one can be null while the others
            // are filled.
            return new V1_0R10.Setup.MechanicalSetup()
            {
                ProbePositioningSetups = Convert(setup.ProbePositioningSetups),
                EncoderSetups = Convert(setup.EncoderSetups),
                InspectionType = Convert(setup.InspectionType),
                InspectionEncoderSetups = Convert(setup.InspectionEncoderSetups)
            };
        }
        /// <summary>
        /// Converts the probe positioning list, keeping order and null entries.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.ProbePositioningSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.ProbePositioningSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one probe positioning entry. ConnectorIdentifier is copied unchanged along with
        /// the offsets, SkewAngle and IsReceiver.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.ProbePositioningSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.ProbePositioningSetup setup)
        {
            if (setup == null)
                return null;

            // Connector identifiers are copied on both the connectors and this entry, so matching
            // positions to connectors by identifier still works after conversion.
            return new global::BusinessSetupHistory.V1_0R10.Setup.ProbePositioningSetup
            {
                ConnectorIdentifier = setup.ConnectorIdentifier,
                ScanOffset = setup.ScanOffset,
                IndexOffset = setup.IndexOffset,
                SkewAngle = setup.SkewAngle,
                IsReceiver = setup.IsReceiver
            };
        }
        /// <summary>
        /// Converts the encoder list, keeping order and null entries.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.EncoderSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.EncoderSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one encoder. EncoderType, Polarity and DirectionMode are mapped; Identifier,
        /// Resolution and ResetOtherEncoderOnCount are copied.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.EncoderSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.EncoderSetup setup)
        {
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.EncoderSetup()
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
        /// Maps an EncoderType value.
        /// </summary>
        public static V1_0R10.Setup.Enums.EncoderType Convert(V1_0R9.Setup.Enums.EncoderType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.EncoderType, V1_0R10.Setup.Enums.EncoderType>()
                                                                        .AutomaticFill()
                                                                        .BuildBidirectionalDictionary()
                                                                        .Convert(setup);
        }
        /// <summary>
        /// Maps a Polarity value.
        /// </summary>
        public static V1_0R10.Setup.Enums.Polarity Convert(V1_0R9.Setup.Enums.Polarity setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.Polarity, V1_0R10.Setup.Enums.Polarity>()
                                                                .AutomaticFill()
                                                                .BuildBidirectionalDictionary()
                                                                .Convert(setup);
        }
        /// <summary>
        /// Maps a DirectionMode value.
        /// </summary>
        public static V1_0R10.Setup.Enums.DirectionMode Convert(V1_0R9.Setup.Enums.DirectionMode setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.DirectionMode, V1_0R10.Setup.Enums.DirectionMode>()
                                                                        .AutomaticFill()
                                                                        .BuildBidirectionalDictionary()
                                                                        .Convert(setup);
        }
        /// <summary>
        /// Maps an InspectionType value.
        /// </summary>
        public static V1_0R10.Setup.Enums.InspectionType Convert(V1_0R9.Setup.Enums.InspectionType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.InspectionType, V1_0R10.Setup.Enums.InspectionType>()
                                                                        .AutomaticFill()
                                                                        .BuildBidirectionalDictionary()
                                                                        .Convert(setup);
        }
        /// <summary>
        /// Converts the inspection encoder list, keeping order and null entries.
        /// </summary>
        public static List<global::BusinessSetupHistory.V1_0R10.Setup.InspectionEncoderSetup> Convert(List<global::BusinessSetupHistory.V1_0R9.Setup.InspectionEncoderSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts an inspection encoder binding. Axis is mapped, and EncoderIdentifier is copied
        /// so it still matches the copied Identifier of the encoder it names.
        /// </summary>
        public static global::BusinessSetupHistory.V1_0R10.Setup.InspectionEncoderSetup Convert(global::BusinessSetupHistory.V1_0R9.Setup.InspectionEncoderSetup setup)
        {
            if (setup == null)
                return null;

            return new global::BusinessSetupHistory.V1_0R10.Setup.InspectionEncoderSetup()
            {
                Axis = Convert(setup.Axis),
                EncoderIdentifier = setup.EncoderIdentifier
            };

        }
        /// <summary>
        /// Maps an EncoderAxis value.
        /// </summary>
        public static V1_0R10.Setup.Enums.EncoderAxis Convert(V1_0R9.Setup.Enums.EncoderAxis setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.EncoderAxis, V1_0R10.Setup.Enums.EncoderAxis>()
                                                                    .AutomaticFill()
                                                                    .BuildBidirectionalDictionary()
                                                                    .Convert(setup);
        }
        /// <summary>
        /// Converts the data area by copying ScanStart, ScanEnd and ScanResolution. It does not
        /// check that the end lies past the start or that the resolution is non-zero.
        /// </summary>
        public static V1_0R10.Setup.DataAreaSetup Convert(V1_0R9.Setup.DataAreaSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.DataAreaSetup
            {
                ScanStart = setup.ScanStart,
                ScanEnd = setup.ScanEnd,
                ScanResolution = setup.ScanResolution
            };
        }
        /// <summary>
        /// Converts the output setup, whose only content is its context group output list.
        /// </summary>
        public static V1_0R10.Setup.Outputs.OutputSetup Convert(V1_0R9.Setup.Outputs.OutputSetup setup)
        {
            if (setup == null)
                return null;
            return new V1_0R10.Setup.Outputs.OutputSetup
            {
                ContextGroupOutputSetups = Convert(setup.ContextGroupOutputSetups)
            };
        }
        /// <summary>
        /// Converts the context group output list, keeping order and null entries.
        /// </summary>
        public static List<V1_0R10.Setup.Outputs.ContextGroupOutputSetup> Convert(List<V1_0R9.Setup.Outputs.ContextGroupOutputSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one context group output. Its context output list is converted; ID and
        /// WedgeDelay are copied.
        /// </summary>
        public static V1_0R10.Setup.Outputs.ContextGroupOutputSetup Convert(V1_0R9.Setup.Outputs.ContextGroupOutputSetup setup)
        {
            if (setup == null)
                return null;

            return new V1_0R10.Setup.Outputs.ContextGroupOutputSetup
            {
                ContextOutputSetups = Convert(setup.ContextOutputSetups),
                ID = setup.ID,
                WedgeDelay = setup.WedgeDelay
            };
        }
        /// <summary>
        /// Converts the context output list, keeping order and null entries.
        /// </summary>
        public static List<V1_0R10.Setup.Outputs.ContextOutputSetup> Convert(List<V1_0R9.Setup.Outputs.ContextOutputSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one context output. The gate output list and the emitter and receiver element
        /// output lists are converted; ID, the requested and programmed A-scan start and range, and
        /// BeamDelay are copied.
        /// </summary>
        public static V1_0R10.Setup.Outputs.ContextOutputSetup Convert(V1_0R9.Setup.Outputs.ContextOutputSetup setup)
        {
            if (setup == null)
                return null;

            // Requested and programmed values are copied separately and not recomputed, so any
            // difference between them in the source is kept.
            return new V1_0R10.Setup.Outputs.ContextOutputSetup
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
        /// Converts the gate output list, keeping order and null entries.
        /// </summary>
        public static List<V1_0R10.Setup.Outputs.GateOutputSetup> Convert(List<V1_0R9.Setup.Outputs.GateOutputSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one gate output. GateConfiguration goes through the overload matching its type;
        /// ID, GateEnabled, GateStart, GateRange and Threshold are copied.
        /// </summary>
        public static V1_0R10.Setup.Outputs.GateOutputSetup Convert(V1_0R9.Setup.Outputs.GateOutputSetup setup)
        {
            if (setup == null)
                return null;

            return new V1_0R10.Setup.Outputs.GateOutputSetup()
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
        /// Converts an element output list. Emitter and receiver lists both use this overload, and
        /// each keeps its own order.
        /// </summary>
        public static List<V1_0R10.Setup.Outputs.ElementOutputSetup> Convert(List<V1_0R9.Setup.Outputs.ElementOutputSetup> setup)
        {
            if (setup == null)
                return null;
            return setup.Select(Convert).ToList();
        }
        /// <summary>
        /// Converts one element output by copying Delay, Index and State.
        /// </summary>
        public static V1_0R10.Setup.Outputs.ElementOutputSetup Convert(V1_0R9.Setup.Outputs.ElementOutputSetup setup)
        {
            if (setup == null)
                return null;

            return new V1_0R10.Setup.Outputs.ElementOutputSetup
            {
                Delay = setup.Delay,
                Index = setup.Index,
                State = setup.State
            };
        }
        /// <summary>
        /// Maps a DataStorageType value for the root setup.
        /// </summary>
        public static V1_0R10.Setup.Enums.DataStorageType Convert(V1_0R9.Setup.Enums.DataStorageType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Enums.DataStorageType, V1_0R10.Setup.Enums.DataStorageType>()
                                                                                .AutomaticFill()
                                                                                .BuildBidirectionalDictionary()
                                                                                .Convert(setup);
        }
        /// <summary>
        /// Converts a version object by copying Major, Minor and Build and mapping Type. The root
        /// uses it for CreationVersion, so the converted setup keeps the source's creation version
        /// rather than getting a new one.
        /// </summary>
        public static V1_0R10.Setup.Version Convert(V1_0R9.Setup.Version setup)
        {
            // A null version stays null, so a source without a creation version produces a setup
            // without one.
            if (setup == null)
                return null;
            return new V1_0R10.Setup.Version
            {
                Major = setup.Major,
                Minor = setup.Minor,
                Type = Convert(setup.Type),
                Build = setup.Build
            };
        }
        /// <summary>
        /// Maps the BuildType enum nested inside Version through a new dictionary, like the other
        /// enum overloads.
        /// </summary>
        public static V1_0R10.Setup.Version.BuildType Convert(V1_0R9.Setup.Version.BuildType setup)
        {
            return new BidirectionalEnumDictionaryBuilder<V1_0R9.Setup.Version.BuildType, V1_0R10.Setup.Version.BuildType>()
                                                                                                    .AutomaticFill()
                                                                                                    .BuildBidirectionalDictionary()
                                                                                                    .Convert(setup);
        }
        #endregion
    }
}
