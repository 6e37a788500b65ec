/*
 * Builds the model's probe and wedge data objects as adapters over the business-core equipment
 * builders. It makes editable copies of existing probe data and immutable copies. It also makes
 * fresh editable probes and wedges filled with fixed default geometry for a given key, and contact
 * and unknown placeholders. Creation from a key switches first on the configuration type and then
 * on whether the key names a probe or a wedge. It then fills a builder with defaults plus the
 * key's model, series and user identifier, builds the result and wraps it. Editable objects carry
 * a key validator that refuses incomplete keys and keys already held by the shared probe
 * collection.
 */
using System;


using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Display;
using Minoza.Model.Probe.Conventional;
using Minoza.Model.Probe.Conventional.Wedge;
using Minoza.Model.Probe.PhasedArray;
using Minoza.Model.Probe.PhasedArray.Wedge;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Probe
{
    /// <summary>
    /// Probe factory.
    /// Used to create:
    /// - editable probes
    /// - unknown probes
    /// - contact wedge probes
    /// </summary>
    internal class ProbeFactory : IProbeFactory
    {
        private const double MillimetersToMeters = 0.001;

        /// <summary>
        /// Conventional builder factory chosen when the isUtUt flag is true. It also backs every
        /// conventional wedge and every contact or unknown single-element object.
        /// CreateEditableConventionalProbe takes its builder from here whatever the flag says.
        /// </summary>
        private readonly IConventionalEquipmentBuilderFactory _ututEquipmentBuilderFactory;
        /// <summary>
        /// Second conventional builder factory, used only when an editable conventional probe is
        /// created or cloned with the isUtUt flag false.
        /// </summary>
        private readonly IConventionalEquipmentBuilderFactory _utpaEquipmentBuilderFactory;
        /// <summary>
        /// Builder factory behind every phased-array probe and wedge object, whether editable,
        /// contact or unknown.
        /// </summary>
        private readonly IPhasedArrayEquipmentBuilderFactory _phasedArrayEquipmentBuilderFactory;
        /// <summary>
        /// Collection of existing probes, read only by ValidateProbeKey so that an editable object
        /// cannot take a key another entry already holds.
        /// </summary>
        private readonly IProbeCollection _allProbes;

        public ProbeFactory(
            IConventionalEquipmentBuilderFactory ututEquipmentBuilderFactory,
            IConventionalEquipmentBuilderFactory utpaEquipmentBuilderFactory,
            IPhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory,
            IProbeCollection allProbes)
        {
            _ututEquipmentBuilderFactory = ututEquipmentBuilderFactory;
            _utpaEquipmentBuilderFactory = utpaEquipmentBuilderFactory;
            _phasedArrayEquipmentBuilderFactory = phasedArrayEquipmentBuilderFactory;
            _allProbes = allProbes;
        }

        /// <summary>
        /// Editable clone of existing probe data that also chooses the conventional builder factory
        /// and passes on the device-capability limit. Throws ArgumentException when other is not a
        /// ProbeAdapter.
        /// </summary>
        public ProbeAdapter CreateEditable(IProbeData other, bool isUtUt, bool limitToDeviceCapability)
        {
            return InternalCreateEditable(other, isUtUt, limitToDeviceCapability);
        }

        /// <summary>
        /// Editable clone without a factory choice or device-capability limit, with the same key
        /// validation and the same ArgumentException for non-adapters.
        /// </summary>
        public IProbeData CreateEditable(IProbeData other)
        {
            return InternalCreateEditable(other);
        }

        /// <summary>
        /// Creates a new editable object from a key alone. The configuration type picks single
        /// array, dual array (including the corrosion variant) or single element, and the key type
        /// picks probe or wedge. For example, a DualLinearCorrosion key of type Wedge goes to
        /// CreateEditablePhasedArrayDualWedge. Any other configuration, such as DualElement or a
        /// matrix array, and any other key type throw ArgumentOutOfRangeException.
        /// </summary>
        public IProbeData CreateEditable(ProbeKey probeKey)
        {
            switch (probeKey.ProbeConfigurationType)
            {
                case ProbeConfigurationType.SingleLinearArray:
                    {
                        switch (probeKey.ProbeKeyType)
                        {
                            case ProbeKeyType.Probe:
                                {
                                    return CreateEditablePhasedArrayProbe(probeKey);
                                }
                            case ProbeKeyType.Wedge:
                                {
                                    return CreateEditablePhasedArrayWedge(probeKey);
                                }
                            default:
                                {
                                    throw new ArgumentOutOfRangeException("ProbeKeyType", probeKey.ProbeKeyType, null);
                                }
                        }
                    }
                case ProbeConfigurationType.DualLinearArray:
                case ProbeConfigurationType.DualLinearCorrosion:
                    {
                        switch (probeKey.ProbeKeyType)
                        {
                            case ProbeKeyType.Probe:
                                {
                                    return CreateEditableDualPhasedArrayProbe(probeKey);
                                }
                            case ProbeKeyType.Wedge:
                                {
                                    return CreateEditablePhasedArrayDualWedge(probeKey);
                                }
                            default:
                                {
                                    throw new ArgumentOutOfRangeException("ProbeKeyType", probeKey.ProbeKeyType, null);
                                }
                        }
                    }
                case ProbeConfigurationType.SingleElement:
                    {
                        switch (probeKey.ProbeKeyType)
                        {

                            case ProbeKeyType.Probe:
                                {
                                    // Single-element probes made from a key use the UT-UT factory
                                    // with no device-capability limit.
                                    return CreateEditableConventionalProbe(true, false, probeKey);
                                }
                            case ProbeKeyType.Wedge:
                                {
                                    return CreateEditableConventionalWedge(probeKey);
                                }
                            default:
                                {
                                    throw new ArgumentOutOfRangeException("ProbeKeyType", probeKey.ProbeKeyType, null);
                                }
                        }
                    }
                default:
                    {
                        throw new ArgumentOutOfRangeException("ProbeConfigurationType", probeKey.ProbeConfigurationType,
                                                              null);
                    }
            }
        }

        /// <summary>
        /// Immutable copy. The direct cast throws for any argument that is not a ProbeAdapter, so
        /// the check below only catches null. Clone gets no key validator and true, where the
        /// editable paths pass a validator and false.
        /// </summary>
        public IProbeData CreateImmutable(IProbeData other)
        {
            var adapter = (ProbeAdapter)other;
            if (adapter == null)
            {
                throw new ArgumentException("Invalid IProbeData");
            }
            return adapter.Clone(null, true);
        }

        /// <summary>
        /// Clones through the adapter's own Clone and hands it a validator that compares a proposed
        /// key with other.ProbeKey, read each time the validator runs. The clone may therefore keep
        /// its source's key but may not take a key another probe in the collection holds.
        /// </summary>
        private ProbeAdapter InternalCreateEditable(IProbeData other)
        {
            var otherProbeAdapter = other as ProbeAdapter;
            if (otherProbeAdapter == null)
            {
                throw new ArgumentException("Invalid IProbeData");
            }
            return otherProbeAdapter.Clone(newProbeKey => ValidateProbeKey(other.ProbeKey, newProbeKey), false);
        }

        /// <summary>
        /// Same as the overload above, but Clone also gets the UT-UT or the other conventional
        /// builder factory, chosen by isUtUT, and the device-capability limit.
        /// </summary>
        private ProbeAdapter InternalCreateEditable(IProbeData other, bool isUtUT,  bool limitToDeviceCapability)
        {
            var otherProbeAdapter = other as ProbeAdapter;
            if (otherProbeAdapter == null)
            {
                throw new ArgumentException("Invalid IProbeData");
            }
            return otherProbeAdapter.Clone(newProbeKey => ValidateProbeKey(other.ProbeKey, newProbeKey), isUtUT?_ututEquipmentBuilderFactory:_utpaEquipmentBuilderFactory, false, limitToDeviceCapability);
        }

        /// <summary>
        /// SingleElement gives a single-element contact key. Every other element type gives a
        /// SingleLinearArray key, so the private overload then returns a multi-element contact
        /// wedge.
        /// </summary>
        public IProbeData CreateContactWedge(ProbeElementType type)
        {
            var probe = type == ProbeElementType.SingleElement
                ? new ProbeKey(ProbeKeyType.Wedge, "Default", "Contact", "", "", "", ProbeConfigurationType.SingleElement)
                : new ProbeKey(ProbeKeyType.Wedge, "Default", "Contact", "", "", "", ProbeConfigurationType.SingleLinearArray);
            return CreateContactWedge(probe);
        }

        /// <summary>
        /// The key is built from fixed strings and the caller's configuration type. The private
        /// overload then picks the adapter, or throws for configurations it does not list.
        /// </summary>
        public IProbeData CreateUnknownWedge(ProbeConfigurationType probeConfigurationType)
        {
            ProbeKey probeKey = new ProbeKey(ProbeKeyType.Wedge, "Default", "Unknown", "", "", "",
                                             probeConfigurationType);
            return CreateUnknownWedge(probeKey);
        }

        /// <summary>
        /// Create an unknown Probe.
        /// </summary>
        /// <param name="probeConfigurationType">Type of the scan.</param>
        /// <returns>Unknown Probe.</returns>
        public IProbeData CreateUnknownProbe(ProbeConfigurationType probeConfigurationType)
        {
            ProbeKey probeKey = new ProbeKey(ProbeKeyType.Probe, "Default", "Unknown", "", "", "",
                                             probeConfigurationType);
            return CreateUnknownProbe(probeKey);
        }

        /// <summary>
        /// Fills a conventional transducer with fixed default frequency, element diameter, width
        /// and length, copies the key's identity fields and builds. The builder comes from the
        /// UT-UT factory whatever isUtUt says; the flag only chooses the factory the adapter keeps.
        /// The adapter gets a getter for this one built probe, the new-key validator and the unit
        /// system current at this call.
        /// </summary>
        private IProbeData CreateEditableConventionalProbe(bool isUtUt, bool limitToDeviceCapability, ProbeKey probeKey)
        {
            IConventionalProbeBuilder builder = _ututEquipmentBuilderFactory.CreateDualProbeBuilder(false);
            IConventionalTransducerBuilder transducer = builder.PulserTransducerBuilder;

            transducer.InspectionFrequency.Value = 10000000;
            transducer.ElementDiameter.Value = 0;
            transducer.ElementWidth.Value = 0.0254;
            transducer.ElementLength.Value = 0.0177;

            transducer.Model.Value = probeKey.Model;
            transducer.Serie.Value = probeKey.Serie;
            transducer.UserDefinedIdentifier.Value = probeKey.UserDefinedIdentifier;

            ConventionalProbe probe = builder.BuildResult();
            return new SingleElementProbeAdapter(isUtUt ? _ututEquipmentBuilderFactory : _utpaEquipmentBuilderFactory, () => probe, probeKey, false, ValidateProbeKeyForNewProbe, limitToDeviceCapability, Units.Instance.CurrentUnitSystem.Value);
        }

        /// <summary>
        /// Builds a whole conventional probe only to expose its wedge: the adapter's getter returns
        /// probe.Wedge. The defaults are a fixed angle, velocity, delay, longitudinal wave type and
        /// primary offset, then the key's identity fields.
        /// </summary>
        private IProbeData CreateEditableConventionalWedge(ProbeKey probeKey)
        {
            IConventionalProbeBuilder builder = _ututEquipmentBuilderFactory.CreateDualProbeBuilder(false);
            IConventionalWedgeBuilder wedge = builder.WedgeBuilder;

            wedge.Angle.Value = 45;
            wedge.Velocity.Value = 2750;
            wedge.Delay.Value = 0.0000017;
            wedge.WaveType.Value = WaveType.Longitudinal;
            wedge.OffsetBuilder.Primary.Value = -0.00587;


            wedge.Model.Value = probeKey.Model;
            wedge.Serie.Value = probeKey.Serie;
            wedge.UserDefinedIdentifier.Value = probeKey.UserDefinedIdentifier;

            ConventionalProbe probe = builder.BuildResult();
            return new SingleElementWedgeAdapter(_ututEquipmentBuilderFactory, () => probe.Wedge, probeKey, false, ValidateProbeKeyForNewProbe);
        }

        /// <summary>
        /// Single linear array defaults go on the transmitting transducer only. The receiver
        /// builder gets just the key's model, series and identifier, none of the transmitter's
        /// frequency or geometry.
        /// </summary>
        private IProbeData CreateEditablePhasedArrayProbe(ProbeKey probeKey)
        {
            IPhasedArrayProbeBuilder builder = _phasedArrayEquipmentBuilderFactory.CreateProbeBuilder(ProbeConfigurationType.SingleLinearArray, false);
            IPhasedArrayTransducerBuilder transducer = builder.TransducerBuilder;
            IPhasedArrayTransducerBuilder receiverTransducer = builder.ReceiverBuilder;

            transducer.InspectionFrequency.Value = 10000000;

            transducer.ProbeFrequency.Value = 10000000;
            transducer.PrimaryAxisBuilder.ReferencePoint.Value = 0;
            transducer.PrimaryAxisBuilder.ElementLength.Value = 0.0006;
            transducer.PrimaryAxisBuilder.ElementQuantity.Value = 10;
            transducer.SecondaryAxisBuilder.ElementLength.Value = 0.0006;
            transducer.Elevation.Value = 0.006;

            transducer.Model.Value = probeKey.Model;
            transducer.Serie.Value = probeKey.Serie;
            transducer.UserDefinedIdentifier.Value = probeKey.UserDefinedIdentifier;

            receiverTransducer.Model.Value = probeKey.Model;
            receiverTransducer.Serie.Value = probeKey.Serie;
            receiverTransducer.UserDefinedIdentifier.Value = probeKey.UserDefinedIdentifier;

            PhasedArrayProbe probe = builder.BuildResult();
            return new MultiElementProbeAdapter(_phasedArrayEquipmentBuilderFactory,()=>probe, probeKey, false, ValidateProbeKeyForNewProbe, Units.Instance.CurrentUnitSystem.Value);
        }

        /// <summary>
        /// Transmitter and receiver get the same frequency and element geometry, 7 elements on the
        /// primary axis by 4 on the secondary. They differ only in FirstElementNumber: 0 for the
        /// transmitter and 29 for the receiver. Both carry the key's identity fields.
        /// </summary>
        private IProbeData CreateEditableDualPhasedArrayProbe(ProbeKey probeKey)
        {
            IPhasedArrayProbeBuilder builder = _phasedArrayEquipmentBuilderFactory.CreateProbeBuilder(ProbeConfigurationType.DualLinearArray, false);
            IPhasedArrayTransducerBuilder transducer = builder.TransducerBuilder;
            IPhasedArrayTransducerBuilder receiverTransducer = builder.ReceiverBuilder;
            
            transducer.InspectionFrequency.Value = 1.5e+6;
            transducer.ProbeFrequency.Value = 1.5e+6;
            transducer.PrimaryAxisBuilder.ElementLength.Value = 2.71E-3;
            transducer.PrimaryAxisBuilder.ElementQuantity.Value = 7;
            transducer.SecondaryAxisBuilder.ElementQuantity.Value = 4;
            transducer.SecondaryAxisBuilder.ElementLength.Value = 3E-3;
            transducer.Elevation.Value = 2E-6;
            transducer.FirstElementNumber.Value = 0;
            
            transducer.Model.Value = probeKey.Model;
            transducer.Serie.Value = probeKey.Serie;
            transducer.UserDefinedIdentifier.Value = probeKey.UserDefinedIdentifier;

            receiverTransducer.InspectionFrequency.Value = 1.5e+6;
            receiverTransducer.ProbeFrequency.Value = 1.5e+6;
            receiverTransducer.PrimaryAxisBuilder.ElementLength.Value = 2.71E-3;
            receiverTransducer.PrimaryAxisBuilder.ElementQuantity.Value = 7;
            receiverTransducer.SecondaryAxisBuilder.ElementQuantity.Value = 4;
            receiverTransducer.SecondaryAxisBuilder.ElementLength.Value = 3E-3;
            receiverTransducer.Elevation.Value = 2E-6;
            receiverTransducer.FirstElementNumber.Value = 29;

            receiverTransducer.Model.Value = probeKey.Model;
            receiverTransducer.Serie.Value = probeKey.Serie;
            receiverTransducer.UserDefinedIdentifier.Value = probeKey.UserDefinedIdentifier;


            PhasedArrayProbe probe = builder.BuildResult();
            return new MultiElementProbeAdapter(_phasedArrayEquipmentBuilderFactory,() => probe, probeKey, false, ValidateProbeKeyForNewProbe, Units.Instance.CurrentUnitSystem.Value);
        }

        /// <summary>
        /// Single-array wedge defaults, including a Flat wedge part and a zero secondary offset.
        /// The adapter wraps the whole built probe, not just its wedge.
        /// </summary>
        private IProbeData CreateEditablePhasedArrayWedge(ProbeKey probeKey)
        {
            IPhasedArrayProbeBuilder builder = _phasedArrayEquipmentBuilderFactory.CreateProbeBuilder(ProbeConfigurationType.SingleLinearArray, false);
            IPhasedArrayWedgeBuilder wedge = builder.WedgeBuilder;

            wedge.Velocity.Value = 2330;
            wedge.Angle.Value = 35;
            wedge.Height.Value = 2.06200000000000030E-2;
            wedge.Length.Value = 0.03246;
            wedge.OffsetBuilder.Tertiary.Value = 1.0790000000000000E-2;
            wedge.OffsetBuilder.Primary.Value = -0.02847;
            wedge.WedgePart = WedgePartType.Flat;
            wedge.Width.Value = 0.04;
            wedge.OffsetBuilder.Secondary.Value = 0;

            wedge.Model.Value = probeKey.Model;
            wedge.Serie.Value = probeKey.Serie;
            wedge.UserDefinedIdentifier.Value = probeKey.UserDefinedIdentifier;

            PhasedArrayProbe probe = builder.BuildResult();
            return new MultiElementWedgeAdapter(_phasedArrayEquipmentBuilderFactory,() => probe, probeKey, false, ValidateProbeKeyForNewProbe, Units.Instance.CurrentUnitSystem.Value);
        }

        /// <summary>
        /// Dual-array wedge defaults add roof angle, squint angle and transducer separation to the
        /// single-wedge set, and use the DualWedgeBuilder instead of WedgeBuilder.
        /// </summary>
        private IProbeData CreateEditablePhasedArrayDualWedge(ProbeKey probeKey)
        {
            IPhasedArrayProbeBuilder builder = _phasedArrayEquipmentBuilderFactory.CreateProbeBuilder(ProbeConfigurationType.DualLinearArray, false);
            IPhasedArrayDualWedgeBuilder wedge = builder.DualWedgeBuilder;

            wedge.Velocity.Value = 2330;
            wedge.Angle.Value = 19;
            wedge.Height.Value = 1.89200000000000033E-2;
            wedge.Length.Value = 0.032600000000000004;
            wedge.OffsetBuilder.Tertiary.Value = 1.0660000000000001E-2;
            wedge.OffsetBuilder.Primary.Value = -2.41200000000000029E-2;
            wedge.WedgePart = WedgePartType.Flat;
            wedge.Width.Value = 0.05;
            wedge.OffsetBuilder.Secondary.Value = 0.012150000000000001;
            wedge.RoofAngle.Value = 0;
            wedge.SquintAngle.Value = 0;
            wedge.TransducerSeparation.Value = 0.0257;

            wedge.Model.Value = probeKey.Model;
            wedge.Serie.Value = probeKey.Serie;
            wedge.UserDefinedIdentifier.Value = probeKey.UserDefinedIdentifier;

            // The dual-wedge flag sits on the probe builder, not on the wedge builder, and is set
            // before the only BuildResult call here.
            builder.IsDualWedge.Value = true;
            PhasedArrayProbe probe = builder.BuildResult();
            return new MultiElementDualWedgeAdapter(_phasedArrayEquipmentBuilderFactory,() => probe, probeKey, false, ValidateProbeKeyForNewProbe, Units.Instance.CurrentUnitSystem.Value);
        }

        /// <summary>
        /// Validator for objects with no earlier key. It calls ValidateProbeKey with null, so any
        /// key already in the collection is refused.
        /// </summary>
        private bool ValidateProbeKeyForNewProbe(ProbeKey newProbeKey)
        {
            return ValidateProbeKey(null, newProbeKey);
        }

        /// <summary>
        /// Accepts a key only when IsProbeKeyValid passes and the key either equals
        /// previousProbeKey or is absent from the collection. Example: editing a probe keyed K and
        /// leaving K unchanged returns true, even though the collection holds K. Changing it to a
        /// key L that is already in the collection returns false.
        /// </summary>
        private bool ValidateProbeKey(ProbeKey? previousProbeKey, ProbeKey newProbeKey)
        {
            if (IsProbeKeyValid(newProbeKey) == false)
            {
                return false;
            }
            // Null means a brand-new object, which skips the unchanged-key shortcut and goes
            // straight to the collection lookup.
            if (previousProbeKey != null)
            {
                if ((previousProbeKey == newProbeKey))
                {
                    return true;
                }
            }
            return (_allProbes.ContainsKey(newProbeKey) == false);
        }

        /// <summary>
        /// Public and static so a key can be checked without a factory. Refuses a key whose series,
        /// model or user identifier equals the empty string, and any key for which
        /// IsConventionalUnknown is true.
        /// </summary>
        public static bool IsProbeKeyValid(ProbeKey probeKey)
        {
            if (probeKey.Serie == string.Empty)
            {
                return false;
            }
            if (probeKey.Model == string.Empty)
            {
                return false;
            }
            if (probeKey.UserDefinedIdentifier == string.Empty)
            {
                return false;
            }
            if (probeKey.IsConventionalUnknown())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Contact wedges are built from the key alone with true and no validator. Multi-element
        /// adapters use the phased-array factory and single-element ones use the UT-UT factory.
        /// SingleMatrixArray and any other type throw NotImplementedException.
        /// </summary>
        private IProbeData CreateContactWedge(ProbeKey probeKey)
        {
            switch (probeKey.ProbeConfigurationType)
            {
                case ProbeConfigurationType.SingleLinearArray:
                case ProbeConfigurationType.DualLinearArray:
                case ProbeConfigurationType.DualMatrixArray:
                case ProbeConfigurationType.DualLinearCorrosion:
                    {
                        return new MultiElementContactWedgeAdapter(_phasedArrayEquipmentBuilderFactory ,probeKey, true, null);
                    }
                case ProbeConfigurationType.SingleElement:
                case ProbeConfigurationType.DualElement: 
                    {
                        return new SingleElementContactWedgeAdapter(_ututEquipmentBuilderFactory ,probeKey, true, null);
                    }
                default:
                    {
                        throw new NotImplementedException("Invalid probe element type");
                    }
            }
        }

        /// <summary>
        /// Unknown probes pass null where the editable paths pass a getter and a validator, and
        /// true where those pass false. Unlike the wedge and contact-wedge switches, this one also
        /// accepts SingleMatrixArray.
        /// </summary>
        private IProbeData CreateUnknownProbe(ProbeKey probeKey)
        {
            switch (probeKey.ProbeConfigurationType)
            {
                case ProbeConfigurationType.SingleElement:
                case ProbeConfigurationType.DualElement:
                    {
                        return new SingleElementProbeAdapter(_ututEquipmentBuilderFactory , null, probeKey, true, null, false, Units.Instance.CurrentUnitSystem.Value);
                    }
                case ProbeConfigurationType.SingleLinearArray:
                case ProbeConfigurationType.DualLinearArray:
                case ProbeConfigurationType.DualMatrixArray:
                case ProbeConfigurationType.SingleMatrixArray:
                case ProbeConfigurationType.DualLinearCorrosion:
                    {
                        return new MultiElementProbeAdapter(_phasedArrayEquipmentBuilderFactory, null, probeKey, true, null, Units.Instance.CurrentUnitSystem.Value);
                    }
                default:
                    {
                        throw new NotImplementedException("Invalid probe element type");
                    }
            }
        }

        /// <summary>
        /// Same pattern as CreateUnknownProbe, but SingleMatrixArray is not listed, so it throws
        /// NotImplementedException like any other configuration missing from the switch.
        /// </summary>
        private IProbeData CreateUnknownWedge(ProbeKey probeKey)
        {
            switch (probeKey.ProbeConfigurationType)
            {
                case ProbeConfigurationType.SingleElement:
                case ProbeConfigurationType.DualElement:
                    {
                        return new SingleElementWedgeAdapter(_ututEquipmentBuilderFactory, null, probeKey, true, null);
                    }
                case ProbeConfigurationType.SingleLinearArray:
                case ProbeConfigurationType.DualLinearArray:
                case ProbeConfigurationType.DualMatrixArray:
                case ProbeConfigurationType.DualLinearCorrosion:
                    {
                        return new MultiElementWedgeAdapter(_phasedArrayEquipmentBuilderFactory, null, probeKey, true, null, Units.Instance.CurrentUnitSystem.Value);
                    }
                default:
                    {
                        throw new NotImplementedException("Invalid probe element type");
                    }
            }
        }
    }
}
