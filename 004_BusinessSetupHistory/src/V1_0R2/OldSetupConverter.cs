/*
 * Maps a complete version 1.0 R1 setup tree onto newly built version 1.0 R2 objects. The work
 * starts at the BusinessSetup overload and descends through one Convert overload per nested type.
 * The compiler picks each overload from the static type of the value passed, so one method name
 * covers classes, lists and enums. Class and list overloads turn a null argument into null, and
 * list overloads keep count and order. Each enum overload builds a fresh two-way dictionary
 * between the old and new enum whenever it maps a value. The class keeps no state between calls,
 * so the calls have no required order.
 */
using System.Linq;
using BaseUtil.Net;
using BusinessSetupHistory.V1_0R1.Setup;
using BusinessSetupHistory.V1_0R1.Setup.Alarm;
using BusinessSetupHistory.V1_0R1.Setup.Calibration;
using BusinessSetupHistory.V1_0R1.Setup.Conventional;
using BusinessSetupHistory.V1_0R1.Setup.Enums;
using BusinessSetupHistory.V1_0R1.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R1.Setup.Outputs;
using BusinessSetupHistory.V1_0R1.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R1.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R2
{
    /// <summary>
    /// Converts an old setup from version 1.0 R1 to version 1.0 R2.
    /// </summary>
    internal static class OldSetupConverter
    {
        #region General

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.BusinessSetup Convert(BusinessSetup setup)
        {
            // A null root gives a null result, not an empty R2 setup, so a caller must test the
            // return value before reading any section from it.
            if (setup == null)
            {
                return null;
            }

            // Every property read below goes through this local, which refers to the argument
            // already checked against null.
            BusinessSetup businessSetup = setup;

            // Initializers run top to bottom, and each section goes to the Convert overload
            // matching its property type. A null section stays null, and if any nested Convert
            // throws, no R2 object reaches the caller. AcquisitionRate and InterleaveEnabled are
            // carried as they are. DataStorageType is set to All whatever the old setup held;
            // `Setup` here resolves to V1_0R2.Setup because name lookup starts in this namespace.
            // CreationVersion keeps the old version numbers instead of taking new ones.
            return new V1_0R2.Setup.BusinessSetup
            {
                ConventionalTechnology = Convert(businessSetup.ConventionalTechnology),
                PhasedArrayTechnology = Convert(businessSetup.PhasedArrayTechnology),
                FullMatrixCaptureTechnology = Convert(businessSetup.FullMatrixCaptureTechnology),
                ContextGroupSetups = Convert(businessSetup.ContextGroupSetups),
                SpecimenSetup = Convert(businessSetup.SpecimenSetup),
                MechanicalSetup = Convert(businessSetup.MechanicalSetup),
                DataAreaSetup = Convert(businessSetup.DataAreaSetup),
                OutputSetup = Convert(businessSetup.OutputSetup),
                AcquisitionRate = businessSetup.AcquisitionRate,
                InterleaveEnabled = businessSetup.InterleaveEnabled,
                DataStorageType = Setup.Enums.DataStorageType.All,
                CreationVersion = Convert(businessSetup.CreationVersion)
            };
        }

        #endregion General

        #region Convential technology

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Conventional.ConventionalTechnologySetup Convert(ConventionalTechnologySetup setup)
        {
            // A setup without conventional technology keeps that section null in R2 instead of
            // gaining an empty technology object.
            if (setup == null)
            {
                return null;
            }

            // The local refers to the argument checked just above; the initializer below reads
            // only its connector list.
            ConventionalTechnologySetup conventionalTechnologySetup = setup;

            // Only the connector list is carried. It goes through the list overload, which in turn
            // maps each connector through the single-connector overload further down.
            return new V1_0R2.Setup.Conventional.ConventionalTechnologySetup
            {
                Connectors = Convert(conventionalTechnologySetup.Connectors)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.Conventional.ConventionalConnectorSetup> Convert(System.Collections.Generic.List<ConventionalConnectorSetup> setup)
        {
            // A null list maps to null, not to an empty list, so the R2 tree keeps the difference
            // between an absent list and one with no items.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<ConventionalConnectorSetup> list = setup;

            // The list's element type fixes the input of the method group, so Select binds the
            // ConventionalConnectorSetup overload. ToList builds a new list of the same count and
            // order: three connectors give three R2 connectors, and a null entry stays a null
            // entry.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Conventional.ConventionalConnectorSetup Convert(ConventionalConnectorSetup setup)
        {
            // A null connector, whether passed directly or met as a list entry, becomes null, so
            // the list overload above never reads properties from a null element.
            if (setup == null)
            {
                return null;
            }

            ConventionalConnectorSetup conventionalConnectorSetup = setup;

            // Identifier, PulserVoltage and both indices are copied as they are. ProbePulser and
            // ProbeReceiver each pass through the Convert overload of their declared type, so
            // either can be null in the result without affecting the other.
            return new V1_0R2.Setup.Conventional.ConventionalConnectorSetup
            {
                Identifier = conventionalConnectorSetup.Identifier,
                ProbePulser = Convert(conventionalConnectorSetup.ProbePulser),
                ProbeReceiver = Convert(conventionalConnectorSetup.ProbeReceiver),
                PulserVoltage = conventionalConnectorSetup.PulserVoltage,
                PulserIndex = conventionalConnectorSetup.PulserIndex,
                ReceiverIndex = conventionalConnectorSetup.ReceiverIndex
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Conventional.ConventionalProbeSetup Convert(ConventionalProbeSetup setup)
        {
            // A null probe passes through as null, in line with every class overload in this
            // converter.
            if (setup == null)
            {
                return null;
            }

            ConventionalProbeSetup conventionalProbeSetup = setup;

            // Pulser and Wedge go to their own class overloads and ProbeType to its enum overload.
            // IsIntegratedWedge is copied, and nothing here ties it to whether Wedge is null.
            return new V1_0R2.Setup.Conventional.ConventionalProbeSetup
            {
                Pulser = Convert(conventionalProbeSetup.Pulser),
                Wedge = Convert(conventionalProbeSetup.Wedge),
                ProbeType = Convert(conventionalProbeSetup.ProbeType),
                IsIntegratedWedge = conventionalProbeSetup.IsIntegratedWedge
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Conventional.ConventionalTransducerSetup Convert(ConventionalTransducerSetup setup)
        {
            // Returning early keeps the property reads below from running on a null transducer.
            if (setup == null)
            {
                return null;
            }

            ConventionalTransducerSetup conventionalTransducerSetup = setup;

            // Name, series, serial number and Frequency are copied. Both element shapes are
            // converted on their own, so a transducer with only a round element ends with
            // RectangularElement null and RoundElement filled.
            return new V1_0R2.Setup.Conventional.ConventionalTransducerSetup
            {
                ModelName = conventionalTransducerSetup.ModelName,
                Serie = conventionalTransducerSetup.Serie,
                SerialNumber = conventionalTransducerSetup.SerialNumber,
                Frequency = conventionalTransducerSetup.Frequency,
                RectangularElement = Convert(conventionalTransducerSetup.RectangularElement),
                RoundElement = Convert(conventionalTransducerSetup.RoundElement)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Conventional.ConventionalRectangularElementSetup Convert(ConventionalRectangularElementSetup setup)
        {
            // A missing rectangular element maps to null, which lets the transducer overload above
            // convert both shapes without checking which one is present.
            if (setup == null)
            {
                return null;
            }

            ConventionalRectangularElementSetup conventionalRectangularElementSetup = setup;

            // Length and Width are copied without unit conversion or range check, so the R2
            // element holds exactly the R1 numbers.
            return new V1_0R2.Setup.Conventional.ConventionalRectangularElementSetup
            {
                Length = conventionalRectangularElementSetup.Length,
                Width = conventionalRectangularElementSetup.Width
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Conventional.ConventionalRoundElementSetup Convert(ConventionalRoundElementSetup setup)
        {
            // The same null rule applies as for the rectangular shape, so a transducer holding
            // only one shape converts without error.
            if (setup == null)
            {
                return null;
            }

            ConventionalRoundElementSetup conventionalRoundElementSetup = setup;

            // Diameter is the only value carried, and it is copied unchanged.
            return new V1_0R2.Setup.Conventional.ConventionalRoundElementSetup
            {
                Diameter = conventionalRoundElementSetup.Diameter
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Conventional.ConventionalWedgeSetup Convert(ConventionalWedgeSetup setup)
        {
            // A probe with no wedge keeps Wedge null in R2; nothing here builds a default wedge.
            if (setup == null)
            {
                return null;
            }

            ConventionalWedgeSetup conventionalWedgeSetup = setup;

            // Most values are copied directly. WaveType goes through the WaveType enum overload
            // and Offset through the conventional wedge offset overload. Angle and WedgeAngle are
            // separate properties, each copied to its own R2 counterpart.
            return new V1_0R2.Setup.Conventional.ConventionalWedgeSetup
            {
                ModelName = conventionalWedgeSetup.ModelName,
                Serie = conventionalWedgeSetup.Serie,
                SerialNumber = conventionalWedgeSetup.SerialNumber,
                Angle = conventionalWedgeSetup.Angle,
                Delay = conventionalWedgeSetup.Delay,
                Length = conventionalWedgeSetup.Length,
                Width = conventionalWedgeSetup.Width,
                Height = conventionalWedgeSetup.Height,
                WaveType = Convert(conventionalWedgeSetup.WaveType),
                Velocity = conventionalWedgeSetup.Velocity,
                Offset = Convert(conventionalWedgeSetup.Offset),
                WedgeAngle = conventionalWedgeSetup.WedgeAngle,
                Inset = conventionalWedgeSetup.Inset
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.WaveType Convert(V1_0R1.Setup.Enums.WaveType setup)
        {
            // Enum values cannot be null, so no guard is needed. A new builder and dictionary are
            // made on every call, and the pairing of old and new members comes from the builder's
            // AutomaticFill step. How an old value without a counterpart is handled is decided by
            // the builder, not here, and the false argument is passed on to
            // BuildBidirectionalDictionary as it is.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.WaveType, V1_0R2.Setup.Enums.WaveType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Conventional.ConventionalWedgeOffsetSetup Convert(ConventionalWedgeOffsetSetup setup)
        {
            // A wedge without an offset gets a null Offset in R2.
            if (setup == null)
            {
                return null;
            }

            ConventionalWedgeOffsetSetup conventionalWedgeOffsetSetup = setup;

            // The three offset components are copied one to one, Primary to Primary and so on,
            // with no change of sign or axis.
            return new V1_0R2.Setup.Conventional.ConventionalWedgeOffsetSetup
            {
                Primary = conventionalWedgeOffsetSetup.Primary,
                Secondary = conventionalWedgeOffsetSetup.Secondary,
                Tertiary = conventionalWedgeOffsetSetup.Tertiary
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.ProbeType Convert(V1_0R1.Setup.Enums.ProbeType setup)
        {
            // ProbeType is mapped the same way as WaveType. A fresh bidirectional dictionary
            // between the two ProbeType enums is built and then asked for the R2 counterpart of
            // the given value.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.ProbeType, V1_0R2.Setup.Enums.ProbeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        #endregion Convential technology

        #region Phased array technology

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PhasedArray.PhasedArrayTechnologySetup Convert(PhasedArrayTechnologySetup setup)
        {
            // A null phased array section stays null, whether or not the conventional section was
            // present.
            if (setup == null)
            {
                return null;
            }

            // The local refers to the checked argument; only its connector list is read.
            PhasedArrayTechnologySetup phasedArrayTechnology = setup;

            // As with conventional technology, the connector list is the only content, converted
            // through the phased array list overload.
            return new V1_0R2.Setup.PhasedArray.PhasedArrayTechnologySetup
            {
                Connectors = Convert(phasedArrayTechnology.Connectors)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.PhasedArray.PhasedArrayConnectorSetup> Convert(System.Collections.Generic.List<PhasedArrayConnectorSetup> setup)
        {
            // A null list gives a null list, so an absent connector list stays distinct from an
            // empty one.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<PhasedArrayConnectorSetup> list = setup;

            // The element type PhasedArrayConnectorSetup selects the phased array connector
            // overload for Select. Order and count are kept in the new list.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PhasedArray.PhasedArrayConnectorSetup Convert(PhasedArrayConnectorSetup setup)
        {
            // This check covers both direct calls and null entries reached through the list
            // overload.
            if (setup == null)
            {
                return null;
            }

            PhasedArrayConnectorSetup phasedArrayConnectorSetup = setup;

            // Probe and Adapter are converted through their class overloads; Identifier,
            // PulseSafety, PulserVoltage and ElementOffset are copied. The adapter conversion
            // calls back into the connector list overloads, so connectors nested inside an adapter
            // are converted by these same methods, one call level per nesting level.
            return new V1_0R2.Setup.PhasedArray.PhasedArrayConnectorSetup
            {
                Identifier = phasedArrayConnectorSetup.Identifier,
                Probe = Convert(phasedArrayConnectorSetup.Probe),
                Adapter = Convert(phasedArrayConnectorSetup.Adapter),
                PulseSafety = phasedArrayConnectorSetup.PulseSafety,
                PulserVoltage = phasedArrayConnectorSetup.PulserVoltage,
                ElementOffset = phasedArrayConnectorSetup.ElementOffset
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PhasedArray.PhasedArrayProbeSetup Convert(PhasedArrayProbeSetup setup)
        {
            // A connector with no probe yields a null Probe in R2.
            if (setup == null)
            {
                return null;
            }

            PhasedArrayProbeSetup baseProbeSetup = setup;

            // Pulser and Receiver pass through the overload for their declared type. Both Wedge
            // and DualWedge are converted, so a probe holding either kind, both or neither keeps
            // that shape. ProbeType and Orientation go through their enum overloads.
            return new V1_0R2.Setup.PhasedArray.PhasedArrayProbeSetup
            {
                ProbeType = Convert(baseProbeSetup.ProbeType),
                IsIntegratedWedge = baseProbeSetup.IsIntegratedWedge,
                Pulser = Convert(baseProbeSetup.Pulser),
                Receiver = Convert(baseProbeSetup.Receiver),
                Wedge = Convert(baseProbeSetup.Wedge),
                DualWedge = Convert(baseProbeSetup.DualWedge),
                Orientation = Convert(baseProbeSetup.Orientation)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.PhasedArrayProbeType Convert(V1_0R1.Setup.Enums.PhasedArrayProbeType setup)
        {
            // Builds a PhasedArrayProbeType dictionary on this call and returns the R2 member
            // paired with the given R1 member.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.PhasedArrayProbeType, V1_0R2.Setup.Enums.PhasedArrayProbeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PhasedArray.PhasedArrayTransducerSetup Convert(PhasedArrayTransducerSetup setup)
        {
            // A null transducer becomes null, so the probe overload can pass Pulser and Receiver
            // without testing them first.
            if (setup == null)
            {
                return null;
            }

            PhasedArrayTransducerSetup transducerSetup = setup;

            // Identity fields, ProgrammationDate, Frequency, Elevation and Housing are copied as
            // they are. Both axes go through the axis layout overload, and Elements goes through
            // the element list overload, so each element keeps its position in the list.
            return new V1_0R2.Setup.PhasedArray.PhasedArrayTransducerSetup
            {
                Model = transducerSetup.Model,
                Serie = transducerSetup.Serie,
                SerialNumber = transducerSetup.SerialNumber,
                ProgrammationDate = transducerSetup.ProgrammationDate,
                Frequency = transducerSetup.Frequency,
                PrimaryAxis = Convert(transducerSetup.PrimaryAxis),
                SecondaryAxis = Convert(transducerSetup.SecondaryAxis),
                Elements = Convert(transducerSetup.Elements),
                Elevation = transducerSetup.Elevation,
                Housing = transducerSetup.Housing
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PhasedArray.PhasedArrayAxisLayoutSetup Convert(PhasedArrayAxisLayoutSetup setup)
        {
            // A missing axis layout, such as an absent secondary axis, stays null.
            if (setup == null)
            {
                return null;
            }

            PhasedArrayAxisLayoutSetup axisLayoutSetup = setup;

            // Type is mapped through the axis layout enum overload. Casing length, gap, element
            // length, quantity and reference point are copied, so an ElementQuantity of 16 stays
            // 16.
            return new V1_0R2.Setup.PhasedArray.PhasedArrayAxisLayoutSetup
            {
                Type = Convert(axisLayoutSetup.Type),
                CasingLength = axisLayoutSetup.CasingLength,
                ElementGap = axisLayoutSetup.ElementGap,
                ElementLength = axisLayoutSetup.ElementLength,
                ElementQuantity = axisLayoutSetup.ElementQuantity,
                ReferencePoint = axisLayoutSetup.ReferencePoint
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.PhasedArrayAxisLayoutType Convert(V1_0R1.Setup.Enums.PhasedArrayAxisLayoutType setup)
        {
            // Maps PhasedArrayAxisLayoutType by building a fresh dictionary for the two enum
            // versions and looking up the given value.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.PhasedArrayAxisLayoutType, V1_0R2.Setup.Enums.PhasedArrayAxisLayoutType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.PhasedArray.PhasedArrayElementSetup> Convert(System.Collections.Generic.List<PhasedArrayElementSetup> setup)
        {
            // A null element list is passed on as null, not as an empty list.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<PhasedArrayElementSetup> list = setup;

            // Each element is mapped in order: a transducer with 64 elements yields a new list of
            // 64 R2 elements in the same sequence.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PhasedArray.PhasedArrayElementSetup Convert(PhasedArrayElementSetup setup)
        {
            // The cast on null does not change the outcome: a null element maps to null, as in the
            // other overloads.
            if (setup == (PhasedArrayElementSetup)null)
            {
                return null;
            }

            PhasedArrayElementSetup phasedArrayElementSetup = setup;

            // Enabled, Number, PrimaryIndex and SecondaryIndex are copied unchanged, so element
            // numbering and grid position match in both versions.
            return new V1_0R2.Setup.PhasedArray.PhasedArrayElementSetup
            {
                Enabled = phasedArrayElementSetup.Enabled,
                Number = phasedArrayElementSetup.Number,
                PrimaryIndex = phasedArrayElementSetup.PrimaryIndex,
                SecondaryIndex = phasedArrayElementSetup.SecondaryIndex
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PhasedArray.PhasedArrayWedgeSetup Convert(PhasedArrayWedgeSetup setup)
        {
            // A probe without a single wedge keeps Wedge null; DualWedge is handled separately by
            // its own overload.
            if (setup == null)
            {
                return null;
            }

            PhasedArrayWedgeSetup phasedArrayWedgeSetup = setup;

            // Identity, geometry, PocketDepth and Velocity values are copied. Offset goes through
            // the phased array wedge offset overload rather than the conventional one, because the
            // compiler picks by the property's declared type.
            return new V1_0R2.Setup.PhasedArray.PhasedArrayWedgeSetup
            {
                Model = phasedArrayWedgeSetup.Model,
                Serie = phasedArrayWedgeSetup.Serie,
                SerialNumber = phasedArrayWedgeSetup.SerialNumber,
                Angle = phasedArrayWedgeSetup.Angle,
                Height = phasedArrayWedgeSetup.Height,
                Length = phasedArrayWedgeSetup.Length,
                Width = phasedArrayWedgeSetup.Width,
                PocketDepth = phasedArrayWedgeSetup.PocketDepth,
                Velocity = phasedArrayWedgeSetup.Velocity,
                Offset = Convert(phasedArrayWedgeSetup.Offset)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup Convert(PhasedArrayWedgeOffsetSetup setup)
        {
            // A phased array wedge with no offset gets a null Offset in R2.
            if (setup == null)
            {
                return null;
            }

            PhasedArrayWedgeOffsetSetup phasedArrayWedgeOffsetSetup = setup;

            // Primary, Secondary and Tertiary are copied one to one, as in the conventional offset
            // overload.
            return new V1_0R2.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup
            {
                Primary = phasedArrayWedgeOffsetSetup.Primary,
                Secondary = phasedArrayWedgeOffsetSetup.Secondary,
                Tertiary = phasedArrayWedgeOffsetSetup.Tertiary
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PhasedArray.PhasedArrayDualWedgeSetup Convert(PhasedArrayDualWedgeSetup setup)
        {
            // A null dual wedge stays null, independently of the single wedge on the same probe.
            if (setup == null)
            {
                return null;
            }

            PhasedArrayDualWedgeSetup phasedArrayWedgeSetup = setup;

            // Angle, RoofAngle and SquintAngle stay three separate values, together with Damping,
            // TransducerSeparation, dimensions and Velocity. Only Offset goes through another
            // Convert overload, chosen by its declared type.
            return new V1_0R2.Setup.PhasedArray.PhasedArrayDualWedgeSetup
            {
                Model = phasedArrayWedgeSetup.Model,
                Serie = phasedArrayWedgeSetup.Serie,
                SerialNumber = phasedArrayWedgeSetup.SerialNumber,
                Damping = phasedArrayWedgeSetup.Damping,
                Angle = phasedArrayWedgeSetup.Angle,
                RoofAngle = phasedArrayWedgeSetup.RoofAngle,
                SquintAngle = phasedArrayWedgeSetup.SquintAngle,
                Height = phasedArrayWedgeSetup.Height,
                Length = phasedArrayWedgeSetup.Length,
                Width = phasedArrayWedgeSetup.Width,
                TransducerSeparation = phasedArrayWedgeSetup.TransducerSeparation,
                Velocity = phasedArrayWedgeSetup.Velocity,
                Offset = Convert(phasedArrayWedgeSetup.Offset)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.ProbeOrientation Convert(V1_0R1.Setup.Enums.ProbeOrientation setup)
        {
            // Maps ProbeOrientation through a bidirectional dictionary built on this call between
            // the two ProbeOrientation enums.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.ProbeOrientation, V1_0R2.Setup.Enums.ProbeOrientation>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PhasedArray.PhasedArrayAdapterSetup Convert(PhasedArrayAdapterSetup setup)
        {
            // A connector without an adapter gets a null Adapter in R2.
            if (setup == null)
            {
                return null;
            }

            PhasedArrayAdapterSetup phasedArrayAdapterSetup = setup;

            // Model is copied. Both connector lists go through the list overloads already used for
            // technology connectors, so connectors inside an adapter are converted exactly like
            // top-level ones, including their own Adapter property.
            return new V1_0R2.Setup.PhasedArray.PhasedArrayAdapterSetup
            {
                Model = phasedArrayAdapterSetup.Model,
                PhasedArrayConnectorSetups = Convert(
                    phasedArrayAdapterSetup.PhasedArrayConnectorSetups),
                ConventionalConnectorSetups = Convert(
                    phasedArrayAdapterSetup.ConventionalConnectorSetups)
            };
        }

        #endregion Phased array technology

        #region Total focusing method

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup Convert(FullMatrixCaptureTechnologySetup setup)
        {
            // A null full matrix capture section stays null in R2.
            if (setup == null)
            {
                return null;
            }

            FullMatrixCaptureTechnologySetup fullMatrixCaptureTechnology = setup;

            // Settings and context groups are converted separately. A group names its settings
            // through FullMatrixCaptureSettingsIdentifier, which is copied as it is, so that link
            // stays as it was in R1.
            return new V1_0R2.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup
            {
                SettingsSetups = Convert(fullMatrixCaptureTechnology.SettingsSetups),
                ContextGroupSetups = Convert(fullMatrixCaptureTechnology.ContextGroupSetups)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> Convert(System.Collections.Generic.List<FullMatrixCaptureSettingsSetup> setup)
        {
            // A null settings list gives null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<FullMatrixCaptureSettingsSetup> list = setup;

            // Each settings entry maps through the single-settings overload, keeping count and
            // order.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup Convert(FullMatrixCaptureSettingsSetup setup)
        {
            // A null settings entry becomes null.
            if (setup == null)
            {
                return null;
            }

            FullMatrixCaptureSettingsSetup fullMatrixCaptureSettings = setup;

            // All seven values are assigned directly, with no Convert call. If Pulsers and
            // Receivers are reference types, the R2 settings refer to the same instances as the R1
            // settings.
            return new V1_0R2.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup
            {
                Identifier = fullMatrixCaptureSettings.Identifier,
                AnalogGain = fullMatrixCaptureSettings.AnalogGain,
                ConnectorIdentifier = fullMatrixCaptureSettings.ConnectorIdentifier,
                PulseWidth = fullMatrixCaptureSettings.PulseWidth,
                PulserFrequency = fullMatrixCaptureSettings.PulserFrequency,
                Pulsers = fullMatrixCaptureSettings.Pulsers,
                Receivers = fullMatrixCaptureSettings.Receivers
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> Convert(System.Collections.Generic.List<TotalFocusingMethodContextGroupSetups> setup)
        {
            // A null list of context groups stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<TotalFocusingMethodContextGroupSetups> list = setup;

            // Each group is converted through the overload below, in list order.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups Convert(TotalFocusingMethodContextGroupSetups setup)
        {
            // A null group entry becomes null.
            if (setup == null)
            {
                return null;
            }

            TotalFocusingMethodContextGroupSetups contextGroupSetup = setup;

            // Offsets, Gain, FullMatrixCaptureSettingsIdentifier, Pulsers and Receivers are
            // assigned directly. ContextSetups, ComputationZoneSetup, RectificationType, both wave
            // type properties, InspectionTechnique and SoundVelocities each pass through the
            // Convert overload matching their declared type. Where a property is a List of
            // WaveType, the list overload maps it member by member.
            return new V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups
            {
                Identifier = contextGroupSetup.Identifier,
                IndexOffset = contextGroupSetup.IndexOffset,
                ScanOffset = contextGroupSetup.ScanOffset,
                ContextSetups = Convert(contextGroupSetup.ContextSetups),
                ComputationZoneSetup = Convert(contextGroupSetup.ComputationZoneSetup),
                FullMatrixCaptureSettingsIdentifier = contextGroupSetup.FullMatrixCaptureSettingsIdentifier,
                Pulsers = contextGroupSetup.Pulsers,
                Receivers = contextGroupSetup.Receivers,
                RectificationType = Convert(contextGroupSetup.RectificationType),
                WaveTypesInTransmission = Convert(contextGroupSetup.WaveTypesInTransmission),
                WaveTypesInReception = Convert(contextGroupSetup.WaveTypesInReception),
                InspectionTechnique = Convert(contextGroupSetup.InspectionTechnique),
                Gain = contextGroupSetup.Gain,
                SoundVelocities = Convert(contextGroupSetup.SoundVelocities)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> Convert(System.Collections.Generic.List<TotalFocusingMethodContextSetup> setup)
        {
            // A null list of contexts stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<TotalFocusingMethodContextSetup> list = setup;

            // Each context maps through the single-context overload, in the same order.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup Convert(TotalFocusingMethodContextSetup setup)
        {
            // A null context entry becomes null.
            if (setup == null)
            {
                return null;
            }

            TotalFocusingMethodContextSetup contextSetup = setup;

            // All six values are copied directly, so each depth interval keeps its Min and Max
            // exactly. An R1 interval whose Min exceeds its Max arrives in R2 the same way.
            return new V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup
            {
                Identifier = contextSetup.Identifier,
                ScanOffset = contextSetup.ScanOffset,
                IndexOffset = contextSetup.IndexOffset,
                DepthOffsetIntervalMin = contextSetup.DepthOffsetIntervalMin,
                DepthOffsetIntervalMax = contextSetup.DepthOffsetIntervalMax,
                GainOffset = contextSetup.GainOffset
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup Convert(TotalFocusingMethodComputationZoneSetup setup)
        {
            // A group without a computation zone keeps a null zone.
            if (setup == null)
            {
                return null;
            }

            TotalFocusingMethodComputationZoneSetup contextGroupSetup = setup;

            // Min, Step and Max for scan, index and depth are copied one to one, so a zero step or
            // reversed bounds in R1 reach R2 unchanged.
            return new V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup
            {
                ScanOffsetIntervalMin = contextGroupSetup.ScanOffsetIntervalMin,
                ScanOffsetIntervalStep = contextGroupSetup.ScanOffsetIntervalStep,
                ScanoffsetIntervalMax = contextGroupSetup.ScanoffsetIntervalMax,
                IndexOffsetIntervalMin = contextGroupSetup.IndexOffsetIntervalMin,
                IndexOffsetIntervalStep = contextGroupSetup.IndexOffsetIntervalStep,
                IndexOffsetIntervalMax = contextGroupSetup.IndexOffsetIntervalMax,
                DepthOffsetIntervalMin = contextGroupSetup.DepthOffsetIntervalMin,
                DepthOffsetIntervalStep = contextGroupSetup.DepthOffsetIntervalStep,
                DepthOffsetIntervalMax = contextGroupSetup.DepthOffsetIntervalMax
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.RectificationType Convert(V1_0R1.Setup.Enums.RectificationType setup)
        {
            // Maps RectificationType through a fresh bidirectional dictionary. Any property in
            // this file with the R1 RectificationType type resolves here.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.RectificationType, V1_0R2.Setup.Enums.RectificationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.Enums.WaveType> Convert(System.Collections.Generic.List<V1_0R1.Setup.Enums.WaveType> setup)
        {
            // A null wave type list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<V1_0R1.Setup.Enums.WaveType> list = setup;

            // Select binds the WaveType enum overload from the conventional region, so every entry
            // builds its own dictionary: a list of two wave types builds two dictionaries and
            // returns two R2 values in the same order.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.TotalFocusingMethodInspectionTechnique Convert(V1_0R1.Setup.Enums.TotalFocusingMethodInspectionTechnique setup)
        {
            // Maps the TFM inspection technique through its own enum pair, separate from the
            // general InspectionTechnique overload in the specimen region.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.TotalFocusingMethodInspectionTechnique, V1_0R2.Setup.Enums.TotalFocusingMethodInspectionTechnique>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.SoundVelocitySetup> Convert(System.Collections.Generic.List<SoundVelocitySetup> setup)
        {
            // A null velocity list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<SoundVelocitySetup> list = setup;

            // Each sound velocity is converted in turn, so order and count match the R1 list.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.SoundVelocitySetup Convert(SoundVelocitySetup setup)
        {
            // A null velocity entry becomes null.
            if (setup == null)
            {
                return null;
            }

            SoundVelocitySetup soundVelocitySetup = setup;

            // WaveType goes through the WaveType enum overload, and TotalVelocity is copied
            // unchanged.
            return new V1_0R2.Setup.SoundVelocitySetup
            {
                WaveType = Convert(soundVelocitySetup.WaveType),
                TotalVelocity = soundVelocitySetup.TotalVelocity
            };
        }

        #endregion Total focusing method

        #region ContextGroup

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.ContextGroupSetup> Convert(System.Collections.Generic.List<ContextGroupSetup> setup)
        {
            // The top-level context group list is null-preserving, like every list overload here.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<ContextGroupSetup> list = setup;

            // Each group maps through the overload below, in list order.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.ContextGroupSetup Convert(ContextGroupSetup setup)
        {
            // A null group entry becomes null instead of throwing.
            if (setup == null)
            {
                return null;
            }

            ContextGroupSetup contextGroupSetup = setup;

            // Numeric and flag settings are copied. Enums go through their enum overloads, and
            // nested objects and lists through their class and list overloads, all chosen by
            // declared type. The conventional, sectorial, linear and compound beam setups are all
            // converted whatever BeamFormationType says, so each keeps its own null or value from
            // R1.
            return new V1_0R2.Setup.ContextGroupSetup
            {
                ID = contextGroupSetup.ID,
                Gain = contextGroupSetup.Gain,
                AScanStart = contextGroupSetup.AScanStart,
                AScanRange = contextGroupSetup.AScanRange,
                AScanExtraRangeType = Convert(contextGroupSetup.AScanExtraRangeType),
                WedgeDelay = contextGroupSetup.WedgeDelay,
                SoundVelocity = contextGroupSetup.SoundVelocity,
                PulseWidth = contextGroupSetup.PulseWidth,
                RejectionLevel = contextGroupSetup.RejectionLevel,
                ReferenceAmplitude = contextGroupSetup.ReferenceAmplitude,
                AScanPointQuantity = contextGroupSetup.AScanPointQuantity,
                IsVideoFilterEnabled = contextGroupSetup.IsVideoFilterEnabled,
                AveragingFactor = contextGroupSetup.AveragingFactor,
                TransceiverMode = Convert(contextGroupSetup.TransceiverMode),
                RectificationType = Convert(contextGroupSetup.RectificationType),
                Filter = Convert(contextGroupSetup.Filter),
                WaveType = Convert(contextGroupSetup.WaveType),
                GroupTechnology = Convert(contextGroupSetup.GroupTechnology),
                ConnectorIdentifier = contextGroupSetup.ConnectorIdentifier,
                ConnectorTechnology = Convert(contextGroupSetup.ConnectorTechnology),
                ContextSetups = Convert(contextGroupSetup.ContextSetups),
                ConventionalBeamSetup = Convert(contextGroupSetup.ConventionalBeamSetup),
                SectorialBeamSetup = Convert(contextGroupSetup.SectorialBeamSetup),
                LinearBeamSetup = Convert(contextGroupSetup.LinearBeamSetup),
                CompoundBeamSetup = Convert(contextGroupSetup.CompoundBeamSetup),
                BeamFormationType = Convert(contextGroupSetup.BeamFormationType),
                PulseWidthType = Convert(contextGroupSetup.PulseWidthType),
                AScanSynchronization = contextGroupSetup.AScanSynchronization,
                CalibrationState = Convert(contextGroupSetup.CalibrationState),
                Alarms = Convert(contextGroupSetup.Alarms),
                IsAutoNumberOfPoints = contextGroupSetup.IsAutoNumberOfPoints,
                InspectionTechnique = Convert(contextGroupSetup.InspectionTechnique)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.AscanExtraRangeType Convert(V1_0R1.Setup.Enums.AscanExtraRangeType setup)
        {
            // Maps AscanExtraRangeType; the R1 and R2 enums share a name and differ only by
            // namespace prefix.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.AscanExtraRangeType, V1_0R2.Setup.Enums.AscanExtraRangeType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.TransceiverMode Convert(V1_0R1.Setup.Enums.TransceiverMode setup)
        {
            // Maps TransceiverMode through a dictionary built on this call.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.TransceiverMode, V1_0R2.Setup.Enums.TransceiverMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.FilterSetup Convert(FilterSetup setup)
        {
            // A group with no filter keeps Filter null.
            if (setup == null)
            {
                return null;
            }

            FilterSetup filterSetup = setup;

            // The filter type goes through its enum overload. Both cutoff frequencies, CenterFreq
            // and HasTofdCustomization are copied as they are, so the lower and upper cutoffs keep
            // whatever order they had in R1.
            return new V1_0R2.Setup.FilterSetup
            {
                Type = Convert(filterSetup.Type),
                LowerCutoffFrequency = filterSetup.LowerCutoffFrequency,
                UpperCutoffFrequency = filterSetup.UpperCutoffFrequency,
                CenterFreq = filterSetup.CenterFreq,
                HasTofdCustomization = filterSetup.HasTofdCustomization
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.FilterType Convert(V1_0R1.Setup.Enums.FilterType setup)
        {
            // Maps FilterType through a dictionary built afresh on each call.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.FilterType, V1_0R2.Setup.Enums.FilterType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.Technology Convert(V1_0R1.Setup.Enums.Technology setup)
        {
            // Maps Technology; any property with the R1 Technology type in this file is routed
            // here.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.Technology, V1_0R2.Setup.Enums.Technology>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.ContextSetup> Convert(System.Collections.Generic.List<ContextSetup> setup)
        {
            // A null context list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<ContextSetup> list = setup;

            // Each context in a group maps through the overload below, in order.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.ContextSetup Convert(ContextSetup setup)
        {
            // A null context entry becomes null.
            if (setup == null)
            {
                return null;
            }

            ContextSetup contextSetup = setup;

            // Gates and the time-corrected gain curve go through their class overloads, and
            // SumGainMode through its enum overload. BeamDelay, GainOffset, SumGain and SkewAngle
            // are copied.
            return new V1_0R2.Setup.ContextSetup
            {
                ID = contextSetup.ID,
                GateSetups = Convert(contextSetup.GateSetups),
                BeamDelay = contextSetup.BeamDelay,
                GainOffset = contextSetup.GainOffset,
                SumGain = contextSetup.SumGain,
                SumGainMode = Convert(contextSetup.SumGainMode),
                SkewAngle = contextSetup.SkewAngle,
                TimeCorrectedGainCurve = Convert(contextSetup.TimeCorrectedGainCurve)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.GateSetup> Convert(System.Collections.Generic.List<GateSetup> setup)
        {
            // A context with no gate list keeps it null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<GateSetup> list = setup;

            // Gates are converted in order, so their positions in the list do not shift.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.GateSetup Convert(GateSetup setup)
        {
            // A null gate entry becomes null.
            if (setup == null)
            {
                return null;
            }

            GateSetup gateSetup = setup;

            // EventType, PeakType, SignalPolarity and ConfigurationType each pass through the enum
            // overload for their type. SynchronizationSourceGateId is copied as a plain value, so
            // a gate synchronized on another still refers to the same ID after conversion.
            return new V1_0R2.Setup.GateSetup
            {
                ID = gateSetup.ID,
                IsEnabled = gateSetup.IsEnabled,
                Start = gateSetup.Start,
                Width = gateSetup.Width,
                Threshold = gateSetup.Threshold,
                EventType = Convert(gateSetup.EventType),
                PeakType = Convert(gateSetup.PeakType),
                SignalPolarity = Convert(gateSetup.SignalPolarity),
                ConfigurationType = Convert(gateSetup.ConfigurationType),
                SynchronizationSourceGateId = gateSetup.SynchronizationSourceGateId
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.GateEventType Convert(V1_0R1.Setup.Enums.GateEventType setup)
        {
            // Maps non-nullable GateEventType values; the nullable overload in the alarm region
            // builds the same pair of enums when it receives a value.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.GateEventType, V1_0R2.Setup.Enums.GateEventType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.GatePeakType Convert(V1_0R1.Setup.Enums.GatePeakType setup)
        {
            // Maps GatePeakType through a dictionary rebuilt on every call.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.GatePeakType, V1_0R2.Setup.Enums.GatePeakType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.GateSignalPolarity Convert(V1_0R1.Setup.Enums.GateSignalPolarity setup)
        {
            // Maps GateSignalPolarity through a dictionary rebuilt on every call.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.GateSignalPolarity, V1_0R2.Setup.Enums.GateSignalPolarity>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.GateConfigurationType Convert(V1_0R1.Setup.Enums.GateConfigurationType setup)
        {
            // Maps GateConfigurationType; any property with this R1 type in this file is routed
            // here.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.GateConfigurationType, V1_0R2.Setup.Enums.GateConfigurationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.SumGainMode Convert(V1_0R1.Setup.Enums.SumGainMode setup)
        {
            // Maps SumGainMode through a fresh dictionary.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.SumGainMode, V1_0R2.Setup.Enums.SumGainMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.TimeCorrectedGainCurveSetup Convert(TimeCorrectedGainCurveSetup setup)
        {
            // A context without a time-corrected gain curve keeps it null.
            if (setup == null)
            {
                return null;
            }

            TimeCorrectedGainCurveSetup timeCorrectedGainCurve = setup;

            // TCGIndex and IsSynchro are copied. Points goes through the point list overload,
            // which keeps the points in their stored order.
            return new V1_0R2.Setup.TimeCorrectedGainCurveSetup
            {
                TCGIndex = timeCorrectedGainCurve.TCGIndex,
                Points = Convert(timeCorrectedGainCurve.Points),
                IsSynchro = timeCorrectedGainCurve.IsSynchro
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.TimeCorrectedGainPointSetup> Convert(System.Collections.Generic.List<TimeCorrectedGainPointSetup> setup)
        {
            // A null point list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<TimeCorrectedGainPointSetup> list = setup;

            // Each point is converted in order, so a curve with five points yields five R2 points
            // in the same sequence.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.TimeCorrectedGainPointSetup Convert(TimeCorrectedGainPointSetup setup)
        {
            // A null point entry becomes null.
            if (setup == null)
            {
                return null;
            }

            TimeCorrectedGainPointSetup timeCorrectedGainPointSetup = setup;

            // Time and Gain are copied unchanged: a point with time 10 and gain 6 becomes an R2
            // point holding 10 and 6.
            return new V1_0R2.Setup.TimeCorrectedGainPointSetup
            {
                Time = timeCorrectedGainPointSetup.Time,
                Gain = timeCorrectedGainPointSetup.Gain
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Conventional.ConventionalBeamSetup Convert(ConventionalBeamSetup setup)
        {
            // A group with no conventional beam keeps it null.
            if (setup == null)
            {
                return null;
            }

            ConventionalBeamSetup conventionalBeamSetup = setup;

            // RefractedAngle and both offsets are copied directly.
            return new V1_0R2.Setup.Conventional.ConventionalBeamSetup
            {
                RefractedAngle = conventionalBeamSetup.RefractedAngle,
                PrimaryOffset = conventionalBeamSetup.PrimaryOffset,
                SecondaryOffset = conventionalBeamSetup.SecondaryOffset
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.FocalLaws.SectorialBeamFormationSetup Convert(SectorialBeamFormationSetup setup)
        {
            // A null sectorial setup stays null.
            if (setup == null)
            {
                return null;
            }

            SectorialBeamFormationSetup sectorialBeamFormationSetup = setup;

            // The angle range, step, first element, aperture and FocusDepth are copied, so the
            // number of beams the range and step describe is the same in R2. FocusingDepthType
            // goes through its enum overload.
            return new V1_0R2.Setup.FocalLaws.SectorialBeamFormationSetup
            {
                FirstBeamRefractedAngle = sectorialBeamFormationSetup.FirstBeamRefractedAngle,
                LastBeamRefractedAngle = sectorialBeamFormationSetup.LastBeamRefractedAngle,
                BeamRefractedAngleStep = sectorialBeamFormationSetup.BeamRefractedAngleStep,
                FirstElement = sectorialBeamFormationSetup.FirstElement,
                ElementAperture = sectorialBeamFormationSetup.ElementAperture,
                FocusDepth = sectorialBeamFormationSetup.FocusDepth,
                FocusingDepthType = Convert(sectorialBeamFormationSetup.FocusingDepthType)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.FocusingDepthType Convert(V1_0R1.Setup.Enums.FocusingDepthType setup)
        {
            // Maps FocusingDepthType, shared by the sectorial, linear and compound beam setups.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.FocusingDepthType, V1_0R2.Setup.Enums.FocusingDepthType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.FocalLaws.LinearBeamFormationSetup Convert(LinearBeamFormationSetup setup)
        {
            // A null linear setup stays null.
            if (setup == null)
            {
                return null;
            }

            LinearBeamFormationSetup linearBeamFormationSetup = setup;

            // The element range, aperture, step, refracted angle and FocusDepth are copied; only
            // FocusingDepthType is mapped.
            return new V1_0R2.Setup.FocalLaws.LinearBeamFormationSetup
            {
                FirstElement = linearBeamFormationSetup.FirstElement,
                LastElement = linearBeamFormationSetup.LastElement,
                ElementAperture = linearBeamFormationSetup.ElementAperture,
                ElementStep = linearBeamFormationSetup.ElementStep,
                BeamRefractedAngle = linearBeamFormationSetup.BeamRefractedAngle,
                FocusDepth = linearBeamFormationSetup.FocusDepth,
                FocusingDepthType = Convert(linearBeamFormationSetup.FocusingDepthType)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.FocalLaws.CompoundBeamFormationSetup Convert(CompoundBeamFormationSetup setup)
        {
            // A null compound setup stays null.
            if (setup == null)
            {
                return null;
            }

            CompoundBeamFormationSetup compoundBeamFormationSetup = setup;

            // A compound setup carries both an element range and an angle range. All of them are
            // copied, and FocusingDepthType is mapped through the shared enum overload.
            return new V1_0R2.Setup.FocalLaws.CompoundBeamFormationSetup
            {
                FirstElement = compoundBeamFormationSetup.FirstElement,
                LastElement = compoundBeamFormationSetup.LastElement,
                ElementAperture = compoundBeamFormationSetup.ElementAperture,
                FirstBeamRefractedAngle = compoundBeamFormationSetup.FirstBeamRefractedAngle,
                LastBeamRefractedAngle = compoundBeamFormationSetup.LastBeamRefractedAngle,
                BeamRefractedAngleStep = compoundBeamFormationSetup.BeamRefractedAngleStep,
                FocusDepth = compoundBeamFormationSetup.FocusDepth,
                FocusingDepthType = Convert(compoundBeamFormationSetup.FocusingDepthType)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.BeamFormationType Convert(V1_0R1.Setup.Enums.BeamFormationType setup)
        {
            // Maps BeamFormationType; the value does not affect which beam setups the group
            // overload converts.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.BeamFormationType, V1_0R2.Setup.Enums.BeamFormationType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.PulseWidthType Convert(V1_0R1.Setup.Enums.PulseWidthType setup)
        {
            // Maps PulseWidthType through a dictionary rebuilt on each call.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.PulseWidthType, V1_0R2.Setup.Enums.PulseWidthType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Calibration.CalibrationStateSetup Convert(CalibrationStateSetup setup)
        {
            // A group without a calibration state keeps it null.
            if (setup == null)
            {
                return null;
            }

            CalibrationStateSetup calibrationState = setup;

            // Each of the four calibration parts goes through its own overload, so a part missing
            // in R1 is null in R2 while the others are still converted.
            return new V1_0R2.Setup.Calibration.CalibrationStateSetup
            {
                VelocityCalibration = Convert(calibrationState.VelocityCalibration),
                WedgeDelayCalibration = Convert(calibrationState.WedgeDelayCalibration),
                SensitivityCalibration = Convert(calibrationState.SensitivityCalibration),
                TimeCorrectedGainCalibration = Convert(calibrationState.TimeCorrectedGainCalibration)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Calibration.VelocityCalibrationSetup Convert(VelocityCalibrationSetup setup)
        {
            // A null velocity calibration stays null.
            if (setup == null)
            {
                return null;
            }

            VelocityCalibrationSetup velocityCalibrationSetup = setup;

            // Only the IsCalibrated flag is carried over.
            return new V1_0R2.Setup.Calibration.VelocityCalibrationSetup
            {
                IsCalibrated = velocityCalibrationSetup.IsCalibrated
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Calibration.WedgeDelayCalibrationSetup Convert(WedgeDelayCalibrationSetup setup)
        {
            // A null wedge delay calibration stays null.
            if (setup == null)
            {
                return null;
            }

            WedgeDelayCalibrationSetup wedgeDelayCalibration = setup;

            // The calibrated flag is the single value this part holds, and it is copied.
            return new V1_0R2.Setup.Calibration.WedgeDelayCalibrationSetup
            {
                IsCalibrated = wedgeDelayCalibration.IsCalibrated
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Calibration.SensitivityCalibrationSetup Convert(SensitivityCalibrationSetup setup)
        {
            // A null sensitivity calibration stays null.
            if (setup == null)
            {
                return null;
            }

            SensitivityCalibrationSetup sensitivityCalibration = setup;

            // IsCalibrated is copied; no other value is read.
            return new V1_0R2.Setup.Calibration.SensitivityCalibrationSetup
            {
                IsCalibrated = sensitivityCalibration.IsCalibrated
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Calibration.TimeCorrectedGainCalibrationSetup Convert(TimeCorrectedGainCalibrationSetup setup)
        {
            // A null time-corrected gain calibration stays null.
            if (setup == null)
            {
                return null;
            }

            TimeCorrectedGainCalibrationSetup timeCorrectedGainCalibration = setup;

            // As with the other calibration parts, only IsCalibrated moves across.
            return new V1_0R2.Setup.Calibration.TimeCorrectedGainCalibrationSetup
            {
                IsCalibrated = timeCorrectedGainCalibration.IsCalibrated
            };
        }

        #endregion ContextGroup

        #region Alarm

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.Alarm.AlarmSetup> Convert(System.Collections.Generic.List<AlarmSetup> setup)
        {
            // A null alarm list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<AlarmSetup> list = setup;

            // Each alarm maps in order through the single-alarm overload.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Alarm.AlarmSetup Convert(AlarmSetup setup)
        {
            // A null alarm entry becomes null.
            if (setup == null)
            {
                return null;
            }

            AlarmSetup alarmSetup = setup;

            // Both conditions are converted even when SecondConditionEnabled is false, so the flag
            // and the second condition move across together unchanged. SecondOperator is mapped
            // through the AlarmOperator overload. Count, delay, hold time and the three output
            // values are copied as they are.
            return new V1_0R2.Setup.Alarm.AlarmSetup
            {
                ID = alarmSetup.ID,
                IsEnabled = alarmSetup.IsEnabled,
                FirstCondition = Convert(alarmSetup.FirstCondition),
                SecondConditionEnabled = alarmSetup.SecondConditionEnabled,
                SecondCondition = Convert(alarmSetup.SecondCondition),
                SecondOperator = Convert(alarmSetup.SecondOperator),
                CountToRaise = alarmSetup.CountToRaise,
                Delay = alarmSetup.Delay,
                HoldTime = alarmSetup.HoldTime,
                LedOutputs = alarmSetup.LedOutputs,
                AlarmOutputs = alarmSetup.AlarmOutputs,
                BuzzerOutput = alarmSetup.BuzzerOutput
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Alarm.AlarmConditionSetup Convert(AlarmConditionSetup setup)
        {
            // A null condition stays null, so an alarm with no second condition converts without
            // error.
            if (setup == null)
            {
                return null;
            }

            AlarmConditionSetup alarmConditionSetup = setup;

            // The gate form and the thickness form are both converted, so a condition keeps
            // whichever of them it held.
            return new V1_0R2.Setup.Alarm.AlarmConditionSetup
            {
                GateCondition = Convert(alarmConditionSetup.GateCondition),
                ThicknessCondition = Convert(alarmConditionSetup.ThicknessCondition)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Alarm.GateConditionSetup Convert(GateConditionSetup setup)
        {
            // A null gate condition stays null.
            if (setup == null)
            {
                return null;
            }

            GateConditionSetup gateConditionSetup = setup;

            // GateID is copied, and SignalState and LimitType are mapped through the enum
            // overloads matching their declared types.
            return new V1_0R2.Setup.Alarm.GateConditionSetup
            {
                GateID = gateConditionSetup.GateID,
                SignalState = Convert(gateConditionSetup.SignalState),
                LimitType = Convert(gateConditionSetup.LimitType)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.AlarmGateSignalState Convert(V1_0R1.Setup.Enums.AlarmGateSignalState setup)
        {
            // Maps AlarmGateSignalState through a dictionary rebuilt on every call.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.AlarmGateSignalState, V1_0R2.Setup.Enums.AlarmGateSignalState>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.AlarmAmplitudeLimitType Convert(V1_0R1.Setup.Enums.AlarmAmplitudeLimitType setup)
        {
            // Maps AlarmAmplitudeLimitType. The thickness limit type has its own overload, and the
            // compiler chooses between them by the property's type.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.AlarmAmplitudeLimitType, V1_0R2.Setup.Enums.AlarmAmplitudeLimitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Alarm.ThicknessConditionSetup Convert(ThicknessConditionSetup setup)
        {
            // A null thickness condition stays null.
            if (setup == null)
            {
                return null;
            }

            ThicknessConditionSetup thicknessConditionSetup = setup;

            // The gate IDs and Limit are copied. The two event types use the GateEventType
            // overloads, and LimitType uses its enum overload.
            return new V1_0R2.Setup.Alarm.ThicknessConditionSetup
            {
                FirstGateID = thicknessConditionSetup.FirstGateID,
                FirstEventType = Convert(thicknessConditionSetup.FirstEventType),
                SecondGateID = thicknessConditionSetup.SecondGateID,
                SecondEventType = Convert(thicknessConditionSetup.SecondEventType),
                Limit = thicknessConditionSetup.Limit,
                LimitType = Convert(thicknessConditionSetup.LimitType)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.GateEventType? Convert(V1_0R1.Setup.Enums.GateEventType? setup)
        {
            // Unlike the other enum overloads, this one takes a nullable value. Null returns null
            // without building a dictionary; otherwise the underlying value is mapped through the
            // GateEventType pair. A property typed as nullable binds here, and a plain
            // GateEventType binds the non-nullable overload.
            return setup == null
                ? (V1_0R2.Setup.Enums.GateEventType?)null
                : new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.GateEventType, V1_0R2.Setup.Enums.GateEventType>()
                    .AutomaticFill()
                    .BuildBidirectionalDictionary(false)
                    .Convert(setup.Value);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.AlarmThicknessLimitType Convert(V1_0R1.Setup.Enums.AlarmThicknessLimitType setup)
        {
            // Maps AlarmThicknessLimitType through a fresh dictionary.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.AlarmThicknessLimitType, V1_0R2.Setup.Enums.AlarmThicknessLimitType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.AlarmOperator Convert(V1_0R1.Setup.Enums.AlarmOperator setup)
        {
            // Maps AlarmOperator, as used for an alarm's SecondOperator.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.AlarmOperator, V1_0R2.Setup.Enums.AlarmOperator>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        #endregion Alarm

        #region Specimen

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.InspectionTechnique Convert(V1_0R1.Setup.Enums.InspectionTechnique setup)
        {
            // Maps the general InspectionTechnique; any property with this R1 enum type in this
            // file resolves here.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.InspectionTechnique, V1_0R2.Setup.Enums.InspectionTechnique>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.SpecimenSetup Convert(SpecimenSetup setup)
        {
            // A null specimen stays null.
            if (setup == null)
            {
                return null;
            }

            SpecimenSetup specimenSetup = setup;

            // Plate, Pipe and Bar are all converted regardless of PartType, so a specimen carrying
            // more than one shape keeps all of them. PartType is mapped separately.
            return new V1_0R2.Setup.SpecimenSetup
            {
                PartType = Convert(specimenSetup.PartType),
                Plate = Convert(specimenSetup.Plate),
                Pipe = Convert(specimenSetup.Pipe),
                Bar = Convert(specimenSetup.Bar)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.PartType Convert(V1_0R1.Setup.Enums.PartType setup)
        {
            // Maps PartType through a dictionary rebuilt on every call.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.PartType, V1_0R2.Setup.Enums.PartType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PlateSetup Convert(PlateSetup setup)
        {
            // A null plate stays null.
            if (setup == null)
            {
                return null;
            }

            PlateSetup plateSetup = setup;

            // Material, Weld and Counterbores go through their overloads, and Thickness, Length
            // and Width are copied.
            return new V1_0R2.Setup.PlateSetup
            {
                Material = Convert(plateSetup.Material),
                Thickness = plateSetup.Thickness,
                Length = plateSetup.Length,
                Width = plateSetup.Width,
                Weld = Convert(plateSetup.Weld),
                Counterbores = Convert(plateSetup.Counterbores)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.MaterialSetup Convert(MaterialSetup setup)
        {
            // A null material stays null, so plate, pipe and bar can each pass theirs without
            // checking.
            if (setup == null)
            {
                return null;
            }

            MaterialSetup materialSetup = setup;

            // Key and all velocities, density and attenuation coefficients are copied, so the R2
            // material matches the R1 one value for value.
            return new V1_0R2.Setup.MaterialSetup
            {
                Key = materialSetup.Key,
                LongitudinalWaveVelocity = materialSetup.LongitudinalWaveVelocity,
                ShearWaveVelocity = materialSetup.ShearWaveVelocity,
                Density = materialSetup.Density,
                LongitudinalWaveAttenuationCoefficient = materialSetup.LongitudinalWaveAttenuationCoefficient,
                ShearWaveAttenuationCoefficient = materialSetup.ShearWaveAttenuationCoefficient
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.WeldSetup Convert(WeldSetup setup)
        {
            // A null weld stays null.
            if (setup == null)
            {
                return null;
            }

            WeldSetup weldSetup = setup;

            // Material, type, symmetry and the four weld sections are converted through the
            // overload for each declared type, and Offset is copied.
            return new V1_0R2.Setup.WeldSetup
            {
                Material = Convert(weldSetup.Material),
                WeldType = Convert(weldSetup.WeldType),
                WeldSymmetry = Convert(weldSetup.WeldSymmetry),
                Offset = weldSetup.Offset,
                Fill = Convert(weldSetup.Fill),
                HotPass = Convert(weldSetup.HotPass),
                LandForCrossPenetration = Convert(weldSetup.LandForCrossPenetration),
                Root = Convert(weldSetup.Root)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.WeldType Convert(V1_0R1.Setup.Enums.WeldType setup)
        {
            // Maps WeldType.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.WeldType, V1_0R2.Setup.Enums.WeldType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.WeldSymmetry Convert(V1_0R1.Setup.Enums.WeldSymmetry setup)
        {
            // Maps WeldSymmetry.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.WeldSymmetry, V1_0R2.Setup.Enums.WeldSymmetry>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.AngularWeldSectionSetup Convert(AngularWeldSectionSetup setup)
        {
            // A null angular weld section stays null.
            if (setup == null)
            {
                return null;
            }

            AngularWeldSectionSetup angularWeldSectionSetup = setup;

            // Angle and Height are copied unchanged.
            return new V1_0R2.Setup.AngularWeldSectionSetup
            {
                Angle = angularWeldSectionSetup.Angle,
                Height = angularWeldSectionSetup.Height
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.WeldSectionSetup Convert(WeldSectionSetup setup)
        {
            // A null weld section stays null.
            if (setup == null)
            {
                return null;
            }

            WeldSectionSetup weldSectionSetup = setup;

            // Height is the only value carried.
            return new V1_0R2.Setup.WeldSectionSetup
            {
                Height = weldSectionSetup.Height
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.CounterboreSetup> Convert(System.Collections.Generic.List<CounterboreSetup> setup)
        {
            // A null counterbore list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<CounterboreSetup> list = setup;

            // Counterbores are converted in order, and an empty list yields a new empty list.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.CounterboreSetup Convert(CounterboreSetup setup)
        {
            // A null counterbore entry becomes null.
            if (setup == null)
            {
                return null;
            }

            CounterboreSetup counterboreSetup = setup;

            // Type goes through the CounterboreType overload, and the three slope values are
            // copied.
            return new V1_0R2.Setup.CounterboreSetup
            {
                Type = Convert(counterboreSetup.Type),
                SlopeOffset = counterboreSetup.SlopeOffset,
                SlopeWidth = counterboreSetup.SlopeWidth,
                SlopeHeight = counterboreSetup.SlopeHeight
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.CounterboreType Convert(V1_0R1.Setup.Enums.CounterboreType setup)
        {
            // Maps CounterboreType.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.CounterboreType, V1_0R2.Setup.Enums.CounterboreType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.PipeSetup Convert(PipeSetup setup)
        {
            // A null pipe stays null.
            if (setup == null)
            {
                return null;
            }

            PipeSetup pipeSetup = setup;

            // Material, ScanOrientation, Weld and Counterbores are converted. The radii, Length
            // and AngularOpening are copied as they are, so the inner and outer radius keep their
            // R1 values and relation.
            return new V1_0R2.Setup.PipeSetup
            {
                Material = Convert(pipeSetup.Material),
                InnerRadius = pipeSetup.InnerRadius,
                OuterRadius = pipeSetup.OuterRadius,
                Length = pipeSetup.Length,
                AngularOpening = pipeSetup.AngularOpening,
                ScanOrientation = Convert(pipeSetup.ScanOrientation),
                Weld = Convert(pipeSetup.Weld),
                Counterbores = Convert(pipeSetup.Counterbores)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.ScanOrientation Convert(V1_0R1.Setup.Enums.ScanOrientation setup)
        {
            // Maps ScanOrientation, shared by the pipe and bar overloads.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.ScanOrientation, V1_0R2.Setup.Enums.ScanOrientation>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.BarSetup Convert(BarSetup setup)
        {
            // A null bar stays null.
            if (setup == null)
            {
                return null;
            }

            BarSetup barSetup = setup;

            // Material and ScanOrientation are converted, and Radius and Length are copied.
            return new V1_0R2.Setup.BarSetup
            {
                Material = Convert(barSetup.Material),
                Radius = barSetup.Radius,
                Length = barSetup.Length,
                ScanOrientation = Convert(barSetup.ScanOrientation)
            };
        }

        #endregion Specimen

        #region Mechanical

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.MechanicalSetup Convert(MechanicalSetup setup)
        {
            // A null mechanical setup stays null.
            if (setup == null)
            {
                return null;
            }

            MechanicalSetup mechanicalSetup = setup;

            // The three lists and InspectionType are converted, and each list keeps its own null
            // or empty state.
            return new V1_0R2.Setup.MechanicalSetup
            {
                ProbePositioningSetups = Convert(mechanicalSetup.ProbePositioningSetups),
                EncoderSetups = Convert(mechanicalSetup.EncoderSetups),
                InspectionType = Convert(mechanicalSetup.InspectionType),
                InspectionEncoderSetups = Convert(mechanicalSetup.InspectionEncoderSetups)
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.ProbePositioningSetup> Convert(System.Collections.Generic.List<ProbePositioningSetup> setup)
        {
            // A null positioning list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<ProbePositioningSetup> list = setup;

            // Each positioning entry is converted in order.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.ProbePositioningSetup Convert(ProbePositioningSetup setup)
        {
            // A null positioning entry becomes null.
            if (setup == null)
            {
                return null;
            }

            ProbePositioningSetup probePositioningSetup = setup;

            // All five values are copied. ConnectorIdentifier keeps the link to a connector as a
            // plain value, unchanged.
            return new V1_0R2.Setup.ProbePositioningSetup
            {
                ConnectorIdentifier = probePositioningSetup.ConnectorIdentifier,
                ScanOffset = probePositioningSetup.ScanOffset,
                IndexOffset = probePositioningSetup.IndexOffset,
                SkewAngle = probePositioningSetup.SkewAngle,
                IsReceiver = probePositioningSetup.IsReceiver
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.EncoderSetup> Convert(System.Collections.Generic.List<EncoderSetup> setup)
        {
            // A null encoder list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<EncoderSetup> list = setup;

            // Encoders are converted in order, so each keeps its list position.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.EncoderSetup Convert(EncoderSetup setup)
        {
            // A null encoder entry becomes null.
            if (setup == null)
            {
                return null;
            }

            EncoderSetup encoderSetup = setup;

            // EncoderType, Polarity and DirectionMode are mapped through their enum overloads.
            // Identifier, Resolution and ResetOtherEncoderOnCount are copied.
            return new V1_0R2.Setup.EncoderSetup
            {
                Identifier = encoderSetup.Identifier,
                EncoderType = Convert(encoderSetup.EncoderType),
                Resolution = encoderSetup.Resolution,
                Polarity = Convert(encoderSetup.Polarity),
                DirectionMode = Convert(encoderSetup.DirectionMode),
                ResetOtherEncoderOnCount = encoderSetup.ResetOtherEncoderOnCount
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.EncoderType Convert(V1_0R1.Setup.Enums.EncoderType setup)
        {
            // Maps EncoderType.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.EncoderType, V1_0R2.Setup.Enums.EncoderType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.Polarity Convert(V1_0R1.Setup.Enums.Polarity setup)
        {
            // Maps Polarity through a dictionary built on this call.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.Polarity, V1_0R2.Setup.Enums.Polarity>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.DirectionMode Convert(V1_0R1.Setup.Enums.DirectionMode setup)
        {
            // Maps DirectionMode through a dictionary built on this call.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.DirectionMode, V1_0R2.Setup.Enums.DirectionMode>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.InspectionType Convert(V1_0R1.Setup.Enums.InspectionType setup)
        {
            // Maps InspectionType.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.InspectionType, V1_0R2.Setup.Enums.InspectionType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.InspectionEncoderSetup> Convert(System.Collections.Generic.List<InspectionEncoderSetup> setup)
        {
            // A null inspection encoder list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<InspectionEncoderSetup> list = setup;

            // Each inspection encoder is converted in order.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.InspectionEncoderSetup Convert(InspectionEncoderSetup setup)
        {
            // A null inspection encoder entry becomes null.
            if (setup == null)
            {
                return null;
            }

            InspectionEncoderSetup inspectionEncoderSetup = setup;

            // Axis is mapped through the EncoderAxis overload. EncoderIdentifier is copied, so it
            // still names the same encoder identifier as before conversion.
            return new V1_0R2.Setup.InspectionEncoderSetup
            {
                Axis = Convert(inspectionEncoderSetup.Axis),
                EncoderIdentifier = inspectionEncoderSetup.EncoderIdentifier
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Enums.EncoderAxis Convert(V1_0R1.Setup.Enums.EncoderAxis setup)
        {
            // Maps EncoderAxis.
            return new BidirectionalEnumDictionaryBuilder<V1_0R1.Setup.Enums.EncoderAxis, V1_0R2.Setup.Enums.EncoderAxis>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        #endregion Mechanical

        #region DataAreaSetup

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.DataAreaSetup Convert(DataAreaSetup setup)
        {
            // A null data area stays null.
            if (setup == null)
            {
                return null;
            }

            DataAreaSetup dataAreaSetup = setup;

            // The four scan values are copied as they are, so ScanStart, ScanEnd and
            // ScanResolution keep exactly their R1 values.
            return new V1_0R2.Setup.DataAreaSetup
            {
                 ScanStart = dataAreaSetup.ScanStart,
                 ScanEnd = dataAreaSetup.ScanEnd,
                 ScanResolution = dataAreaSetup.ScanResolution,
                 ScanPosition = dataAreaSetup.ScanPosition
            };
        }

        #endregion DataAreaSetup

        #region OutputSetup

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Outputs.OutputSetup Convert(OutputSetup setup)
        {
            // A null output setup stays null.
            if (setup == null)
            {
                return null;
            }

            OutputSetup outputSetup = setup;

            // Only the context group output list is carried, through the list overload below.
            return new V1_0R2.Setup.Outputs.OutputSetup
            {
                ContextGroupOutputSetups = Convert(outputSetup.ContextGroupOutputSetups)
            };
        }

        /// <summary>
        /// Converts the specified contextGroupOutputSetups.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.Outputs.ContextGroupOutputSetup> Convert(
            System.Collections.Generic.List<ContextGroupOutputSetup> setup)
        {
            // A null context group output list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<ContextGroupOutputSetup> list = setup;

            // ContextGroupOutputSetup entries are converted in order.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Outputs.ContextGroupOutputSetup Convert(ContextGroupOutputSetup setup)
        {
            // A null context group output entry becomes null.
            if (setup == null)
            {
                return null;
            }

            ContextGroupOutputSetup contextGroupOutputSetup = setup;

            // ContextOutputSetups is converted through its list overload, and ID and WedgeDelay
            // are copied.
            return new V1_0R2.Setup.Outputs.ContextGroupOutputSetup
            {
                ContextOutputSetups = Convert(contextGroupOutputSetup.ContextOutputSetups),
                ID = contextGroupOutputSetup.ID,
                WedgeDelay = contextGroupOutputSetup.WedgeDelay
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.Outputs.ContextOutputSetup> Convert(System.Collections.Generic.List<ContextOutputSetup> setup)
        {
            // A null context output list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<ContextOutputSetup> list = setup;

            // Each context output is converted in order.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Outputs.ContextOutputSetup Convert(ContextOutputSetup setup)
        {
            // A null context output entry becomes null.
            if (setup == null)
            {
                return null;
            }

            ContextOutputSetup contextOutputSetup = setup;

            // Gate outputs go through the gate output list overload. Emitter and receiver element
            // outputs both use the same ElementOutputSetup list overload. ID, AScanStart,
            // AScanRange and BeamDelay are copied.
            return new V1_0R2.Setup.Outputs.ContextOutputSetup
            {
                GateOutputSetups = Convert(contextOutputSetup.GateOutputSetups),
                EmitterElementOutputSetups = Convert(contextOutputSetup.EmitterElementOutputSetups),
                ReceiverElementOutputSetups = Convert(contextOutputSetup.ReceiverElementOutputSetups),
                ID = contextOutputSetup.ID,
                AScanStart = contextOutputSetup.AScanStart,
                AScanRange = contextOutputSetup.AScanRange,
                BeamDelay = contextOutputSetup.BeamDelay
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.Outputs.GateOutputSetup> Convert(System.Collections.Generic.List<GateOutputSetup> setup)
        {
            // A null gate output list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<GateOutputSetup> list = setup;

            // Gate outputs are converted in order.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Outputs.GateOutputSetup Convert(GateOutputSetup setup)
        {
            // A null gate output entry becomes null.
            if (setup == null)
            {
                return null;
            }

            GateOutputSetup gateOutputSetup = setup;

            // GateConfiguration goes through the enum overload for its declared type, and the
            // other values are copied.
            return new V1_0R2.Setup.Outputs.GateOutputSetup
            {
                ID = gateOutputSetup.ID,
                GateEnabled = gateOutputSetup.GateEnabled,
                GateConfiguration = Convert(gateOutputSetup.GateConfiguration),
                GateStart = gateOutputSetup.GateStart,
                GateRange = gateOutputSetup.GateRange,
                Threshold = gateOutputSetup.Threshold
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static System.Collections.Generic.List<V1_0R2.Setup.Outputs.ElementOutputSetup> Convert(System.Collections.Generic.List<ElementOutputSetup> setup)
        {
            // A null element output list stays null.
            if (setup == null)
            {
                return null;
            }

            System.Collections.Generic.List<ElementOutputSetup> list = setup;

            // Element outputs are converted in order, so the sequence of Index values is kept.
            return list.Select(Convert).ToList();
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Outputs.ElementOutputSetup Convert(ElementOutputSetup setup)
        {
            // A null element output entry becomes null.
            if (setup == null)
            {
                return null;
            }

            ElementOutputSetup elementOutputSetup = setup;

            // Delay, Index and State are copied; State is assigned directly, not passed through a
            // Convert overload.
            return new V1_0R2.Setup.Outputs.ElementOutputSetup
            {
                Delay = elementOutputSetup.Delay,
                Index = elementOutputSetup.Index,
                State = elementOutputSetup.State
            };
        }

        #endregion OutputSetup

        #region Version

        /// <summary>
        /// Converts the specified version.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Version Convert(Version setup)
        {
            // A setup without a CreationVersion keeps it null.
            if (setup == null)
            {
                return null;
            }

            // The local refers to the checked argument; its four parts are read below.
            Version version = setup;
            // Major, Minor and Build are copied, and Type is mapped through the nested BuildType
            // overload, so version 1.0 build 5 stays 1.0 build 5 in R2.
            return new V1_0R2.Setup.Version
            {
                Major = version.Major,
                Minor = version.Minor,
                Type = Convert(version.Type),
                Build = version.Build
            };
        }

        /// <summary>
        /// Converts the specified setup.
        /// </summary>
        /// <param name="setup">The setup.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Copyright Convention", "CP0003: Wrap single line comment into summary element", Justification = "Will be done later.")]
        public static V1_0R2.Setup.Version.BuildType Convert(Version.BuildType setup)
        {
            // Maps the BuildType enum nested in Version. The R1 Version here comes from the
            // imported V1_0R1 setup namespace, and the R2 one is named in full.
            return new BidirectionalEnumDictionaryBuilder<Version.BuildType, V1_0R2.Setup.Version.BuildType>()
                .AutomaticFill()
                .BuildBidirectionalDictionary(false)
                .Convert(setup);
        }

        #endregion Version
    }
}
