/*
 * Holds a probe scan's first element, last element, aperture and element step as observable
 * bounded values. Their getters, bounds and setters all delegate to private fields of this class,
 * so every limit is recomputed from the probe layout and connector settings. The constructor
 * picks, per beam formation type, how the first element is applied and clamped and how the last
 * used element is derived. It creates the aperture before the first element and the first element
 * before the last element, because each limit reads the earlier fields. Each public setter changes
 * one input, then reruns a chain of clamp methods inside NotifyIfObservableValueChanged scopes for
 * the values that chain may move. ValidateAndSetValues applies a whole set at once and restores
 * all four old values if the clamp chain alters any of them.
 */
using System;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Element numbers are 1-based throughout: the last used element is first plus aperture minus
    /// one, so a 16-element aperture starting at 1 ends at 16.
    /// </summary>
    public class ScanElements
    {
        public const int MinimalFirstElement = 1;
        public const int MinimalElementAperture = 1;
        /// <summary>
        /// Starting step resolution, which also acts as the step's lower bound;
        /// ValidateAndSetValues resets the resolution to it.
        /// </summary>
        public const double ElementStepResolution = 1.0;
        public const int DefaultLinearLastElement = 128;
        public const int DefaultFirstElement = 1;
        public const double DefaultElementStep = 1.0;
        public const int DefaultElementAperture = 8;

        private readonly INotificationLock _notificationLock;
        private readonly FormationType _beamFormationType;
        /// <summary>
        /// The BoundedValue getters built below read these fields through lambdas, so assigning a
        /// field directly changes what the matching value reports.
        /// </summary>
        private int _firstElementValue = DefaultFirstElement;
        private int _lastElementValue;
        private int _elementApertureValue = DefaultElementAperture;
        /// <summary>
        /// Cached limits returned by the FirstElement and LastElement boundary delegates;
        /// UpdateFirstElementLimits and UpdateLastElementLimits refresh them whenever aperture,
        /// first element or connector settings change.
        /// </summary>
        private int _firstElementMaximumValue;
        private int _lastElementMinimumValue;
        private int _lastElementMaximumValue;
        private int _probeElementQuantity;
        private readonly uint _connectorElementQuantity;
        private readonly int _connectorElementAperture;
        /// <summary>
        /// Per formation type strategies chosen in the constructor: how the last used element is
        /// derived, how the first element is clamped after other changes, and how a new first
        /// element is applied.
        /// </summary>
        private readonly Func<int> _getLastUsedElement;
        private readonly Action _updateFirstElementValue;
        private readonly Action<int> _setFirstElement;
        private double _elementStepValue = DefaultElementStep;
        /// <summary>
        /// External read-only request, combined with _isElementStepReadOnly by
        /// IsElementStepReadOnly.
        /// </summary>
        private bool _additionalScanElementStepReadOnlyFlag;
        /// <summary>
        /// Current step resolution, also returned as the lower boundary of ElementStep by
        /// CreateElementStep.
        /// </summary>
        private double _elementStepResolution = ElementStepResolution;
        private bool _isElementStepReadOnly;
        /// <summary>
        /// Divisor of the connector aperture in GetNonSectorialApertureMaximum: with a connector
        /// aperture of 32 and a footprint of 2, at most 16 elements fit.
        /// </summary>
        private uint _probeFootprint;
        private int _probePrimaryAxisElementQuantity;
        private int _probeSecondaryAxisElementQuantity;
        /// <summary>
        /// Selects which probe axis the aperture and first element snap to on two-axis probes; see
        /// GetDefaultProbeUsableElementsQuantity and SetFirstElementValue.
        /// </summary>
        private bool _isProbeDmaSm;

        public BoundedValue<int> FirstElement { get; }
        public BoundedValue<int> LastElement { get; }
        public BoundedValue<int> ElementAperture { get; }

        public BoundedValue<double> ElementStep { get; }

        /// <summary>
        /// Sectorial: FirstElement + ElementAperture - 1; all other types: the LastElement value.
        /// </summary>
        public int LastUsedElement
        {
            get { return _getLastUsedElement(); }
        }

        public uint ConnectorFirstPulsingElement { get; private set; }
        public uint ConnectorFirstReceivingElement { get; private set; }

        public uint ProbeFootprint
        {
            get { return _probeFootprint; }
            set
            {
                _probeFootprint = value;
                // The footprint only enters the non-sectorial aperture maximum, so only the
                // aperture is clamped here; first and last element keep their values until the
                // next update.
                UpdateApertureLimits();
            }
        }

        public uint ConnectorElementQuantity
        {
            get { return _connectorElementQuantity; }
        }

        /// <summary>
        /// Connector elements from the first pulsing element to the end, inclusive: 128 elements
        /// with the first pulsing element at 65 leave 64. The arithmetic is done in uint.
        /// </summary>
        private uint UsableConnectorElementQuantity
        {
            get {return _connectorElementQuantity - ConnectorFirstPulsingElement + 1; }
        }

        public ScanElements(FormationType beamFormationType, INotificationLock notificationLock,
                            uint connectorElementQuantity, int connectorElementAperture,
                            int probePrimaryAxisElementQuantity, int probeSecondaryAxisElementQuantity, bool isProbeDmaSm,
                            uint connectorFirstPulsingElement, uint connectorFirstReceivingElement, uint probeFootprint = 1)
        {
            _beamFormationType = beamFormationType;
            _notificationLock = notificationLock;
            _connectorElementQuantity = connectorElementQuantity;
            _connectorElementAperture = connectorElementAperture;
            // Starting last element. Linear, LinearAtZero and CouplingCheck replace it with the
            // connector element quantity, while Sectorial reads its last element from first and
            // aperture instead.
            _lastElementValue = connectorElementAperture;
            _probeElementQuantity = probePrimaryAxisElementQuantity * probeSecondaryAxisElementQuantity;
            ConnectorFirstPulsingElement = connectorFirstPulsingElement;
            ConnectorFirstReceivingElement = connectorFirstReceivingElement;
            _probeFootprint = probeFootprint;
            _probePrimaryAxisElementQuantity = probePrimaryAxisElementQuantity;
            _probeSecondaryAxisElementQuantity = probeSecondaryAxisElementQuantity;
            _isProbeDmaSm = isProbeDmaSm;
            // Creation order matters in every branch: CreateElementAperture clamps
            // _elementApertureValue, CreateFirstElement computes its maximum from that aperture,
            // and CreateLastElement computes its minimum from first element and aperture.
            switch (beamFormationType)
            {
                case FormationType.Sectorial:
                {
                    // The sectorial last element is not independent: it is always first + aperture
                    // - 1. The aperture therefore starts at its largest allowed value, and
                    // LastElement is built read-only.
                    _getLastUsedElement = () => FirstElement.Value + ElementAperture.Value - 1;
                    _updateFirstElementValue = UpdateSectorialFirstElementValue;
                    _setFirstElement = SetFirstSectorialElement;
                    _elementApertureValue = GetSectorialApertureMaximum();
                    ElementAperture = CreateElementAperture();
                    FirstElement = CreateFirstElement();
                    LastElement = CreateSectorialLastElement();
                    break;
                }
                // LinearAtZero and Linear are set up identically here. They differ only in
                // ValidateAndSetValues, which clears the step read-only flag for Linear alone.
                case FormationType.LinearAtZero:
                {
                    _lastElementValue = Convert.ToInt32(_connectorElementQuantity);
                    _getLastUsedElement = () => LastElement.Value;
                    _updateFirstElementValue = UpdateNonSectorialFirstElementValue;
                    _setFirstElement = SetFirstNonSectorialElement;
                    ElementStep = CreateElementStep();
                    ElementAperture = CreateElementAperture();
                    FirstElement = CreateFirstElement();
                    LastElement = CreateLastElement();
                    break;
                }
                case FormationType.Linear:
                {
                    _lastElementValue = Convert.ToInt32(_connectorElementQuantity);
                    _getLastUsedElement = () => LastElement.Value;
                    _updateFirstElementValue = UpdateNonSectorialFirstElementValue;
                    _setFirstElement = SetFirstNonSectorialElement;
                    ElementStep = CreateElementStep();
                    ElementAperture = CreateElementAperture();
                    FirstElement = CreateFirstElement();
                    LastElement = CreateLastElement();
                    break;
                }
                // Compound creates no ElementStep. Its aperture starts at the non-sectorial
                // maximum, and the last element starts from the connector aperture before
                // CreateLastElement clamps it.
                case FormationType.Compound:
                {
                    _getLastUsedElement = () => LastElement.Value;
                    _updateFirstElementValue = UpdateNonSectorialFirstElementValue;
                    _setFirstElement = SetFirstNonSectorialElement;
                    _elementApertureValue = GetNonSectorialApertureMaximum();
                    ElementAperture = CreateElementAperture();
                    FirstElement = CreateFirstElement();
                    LastElement = CreateLastElement();
                    break;
                }
                case FormationType.Custom:
                {
                    _getLastUsedElement = () => LastElement.Value;
                    _updateFirstElementValue = UpdateNonSectorialFirstElementValue;
                    _setFirstElement = SetFirstNonSectorialElement;
                    _elementApertureValue = GetNonSectorialApertureMaximum();
                    ElementStep = CreateElementStep();
                    ElementAperture = CreateElementAperture();
                    FirstElement = CreateFirstElement();
                    LastElement = CreateLastElement();
                    break;
                }
                // CouplingCheck uses the one-law first-element setter, which places the last
                // element one aperture after the first on every first element change.
                case FormationType.CouplingCheck:
                {
                    _lastElementValue = Convert.ToInt32(_connectorElementQuantity);
                    _getLastUsedElement = () => LastElement.Value;
                    _updateFirstElementValue = UpdateNonSectorialFirstElementValue;
                    _setFirstElement = SetFirstNonSectorialElementOneLaw;
                    ElementStep = CreateElementStep();
                    ElementAperture = CreateElementAperture();
                    FirstElement = CreateFirstElement();
                    LastElement = CreateLastElement();
                    break;
                }
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Rebuilds the values from the source's configuration, then overwrites the backing fields.
        /// Because the values read those fields through delegates, they report the copied state
        /// without being recreated.
        /// </summary>
        public ScanElements(ScanElements scanElements): this(scanElements._beamFormationType, scanElements._notificationLock, scanElements._connectorElementQuantity,
                                                             scanElements._connectorElementAperture,
                                                             scanElements._probePrimaryAxisElementQuantity,
                                                             scanElements._probeSecondaryAxisElementQuantity, scanElements._isProbeDmaSm,
                                                             scanElements.ConnectorFirstPulsingElement, scanElements.ConnectorFirstReceivingElement, 1)
        {

            _firstElementValue = scanElements._firstElementValue;
            _lastElementValue = scanElements._lastElementValue;
            _elementApertureValue = scanElements._elementApertureValue;
            _elementStepValue = scanElements._elementStepValue;
            _elementStepResolution = scanElements._elementStepResolution;
            if (scanElements._beamFormationType == FormationType.Linear ||
                scanElements._beamFormationType == FormationType.LinearAtZero)
            {
                // The read-only flag is carried over only for Linear and LinearAtZero; the call
                // also raises the read-only notification on the new ElementStep.
                SetElementStepReadOnly(scanElements.ElementStep.IsReadOnly);
            }
            // Limits are copied last so the source's limits replace those computed during
            // construction from the default field values.
            _firstElementMaximumValue = scanElements._firstElementMaximumValue;
            _lastElementMinimumValue = scanElements._lastElementMinimumValue;
            _lastElementMaximumValue = scanElements._lastElementMaximumValue;
        }

        /// <summary>
        /// The DmaSm flag is stored before any limit is computed, because aperture and first
        /// element snapping read it.
        /// </summary>
        public void SetProbeElementQuantity(int probePrimaryAxisElementQuantity, int probeSecondaryAxisElementQuantity, bool isProbeDmaSm)
        {
            _isProbeDmaSm = isProbeDmaSm;
            using (new NotifyIfObservableValueChanged<int>(FirstElement))
            using (new NotifyIfObservableValueChanged<int>(LastElement))
            using (new NotifyIfObservableValueChanged<int>(ElementAperture))
            using (new NotifyIfObservableValueChanged<double>(ElementStep))
            {
                _probePrimaryAxisElementQuantity = probePrimaryAxisElementQuantity;
                _probeSecondaryAxisElementQuantity = probeSecondaryAxisElementQuantity;
                _probeElementQuantity = probePrimaryAxisElementQuantity * probeSecondaryAxisElementQuantity;
                // The aperture is clamped first, since the first and last element limits are
                // derived from it.
                UpdateApertureLimits();
                UpdateFirstAndLastElementForNewProbe();
            }
        }

        /// <summary>
        /// Changing the first pulsing element changes UsableConnectorElementQuantity, which caps
        /// the aperture, the first element maximum and the last element maximum; the calls below
        /// run in that dependency order.
        /// </summary>
        public void SetConnectorFirstPulsingElement(uint connectorFirstPulsingElement)
        {
            using (new NotifyIfObservableValueChanged<int>(LastElement))
            using (new NotifyIfObservableValueChanged<int>(FirstElement))
            using (new NotifyIfObservableValueChanged<int>(ElementAperture))
            {
                ConnectorFirstPulsingElement = connectorFirstPulsingElement;
                UpdateApertureLimits();
                UpdateApertureValue();
                UpdateFirstElementLimits();
                _updateFirstElementValue();
                UpdateLastElementLimits();
                UpdateLastElementValue();
            }
        }

        /// <summary>
        /// Reruns the same clamp sequence as SetConnectorFirstPulsingElement after storing the
        /// receiving element.
        /// </summary>
        public void SetConnectorFirstReceivingElement(uint connectorFirstReceivingElement)
        {
            using (new NotifyIfObservableValueChanged<int>(LastElement))
            using (new NotifyIfObservableValueChanged<int>(FirstElement))
            using (new NotifyIfObservableValueChanged<int>(ElementAperture))
            {
                ConnectorFirstReceivingElement = connectorFirstReceivingElement;
                UpdateApertureLimits();
                UpdateApertureValue();
                UpdateFirstElementLimits();
                _updateFirstElementValue();
                UpdateLastElementLimits();
                UpdateLastElementValue();
            }
        }

        /// <summary>
        /// Applies all four values as one validated set; ValidateAndSetValues either keeps every
        /// requested value or restores the previous ones.
        /// </summary>
        public void SetAllLinearValuesAtOnce(int firstElement, int lastElement, int elementAperture, double elementStep)
        {
            using (new NotifyIfObservableValueChanged<int>(FirstElement))
            using (new NotifyIfObservableValueChanged<int>(LastElement))
            using (new NotifyIfObservableValueChanged<int>(ElementAperture))
            using (new NotifyIfObservableValueChanged<double>(ElementStep))
            {
                ValidateAndSetValues(firstElement, lastElement, elementAperture, elementStep);
            }
        }

        /// <summary>
        /// Same validation without the notification scopes, so observers are not told about the
        /// change here.
        /// </summary>
        public void SetAllLinearValuesAtOnceWithoutNotifying(int firstElement, int lastElement, int elementAperture, double elementStep)
        {
            ValidateAndSetValues(firstElement, lastElement, elementAperture, elementStep);
        }

        public void SetAllSectorialValuesAtOnce(int firstElement, int elementAperture)
        {
            using (new NotifyIfObservableValueChanged<int>(FirstElement))
            using (new NotifyIfObservableValueChanged<int>(ElementAperture))
            {
                // Sectorial has no independent last element, so it is passed as first + aperture -
                // 1 (first 5, aperture 8 gives 12), and the current step is kept.
                ValidateAndSetValues(firstElement, firstElement + elementAperture - 1, elementAperture, _elementStepValue);
            }
        }

        public void SetAllSectorialValuesAtOnceWithoutNotifying(int firstElement, int elementAperture)
        {
            ValidateAndSetValues(firstElement, firstElement + elementAperture - 1, elementAperture, _elementStepValue);
        }

        public void SetAllCompoundValuesAtOnce(int firstElement, int lastElement, int elementAperture)
        {
            using (new NotifyIfObservableValueChanged<int>(FirstElement))
            using (new NotifyIfObservableValueChanged<int>(LastElement))
            using (new NotifyIfObservableValueChanged<int>(ElementAperture))
            {
                // Keeps the current step, since Compound has no ElementStep value of its own.
                ValidateAndSetValues(firstElement, lastElement, elementAperture, _elementStepValue);
            }
        }

        public void SetAllCompoundValuesAtOnceWithoutNotifying(int firstElement, int lastElement, int elementAperture)
        {
            ValidateAndSetValues(firstElement, lastElement, elementAperture, _elementStepValue);
        }


        public void ChangeAdditionalScanElementStepReadOnlyFlag(bool isReadOnly)
        {
            _additionalScanElementStepReadOnlyFlag = isReadOnly;
            // Only the read-only notification is raised; IsElementStepReadOnly combines this flag
            // with the internal one.
            ElementStep.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Writes the requested values, runs the full clamp chain and checks whether any value
        /// moved. Example: Linear, a 1D 64-element probe, a 128-element connector with aperture 128
        /// and first pulsing element 1. First 1, last 64, aperture 16 and step 1 pass unchanged and
        /// stay. Asking for last 70 is clamped to 64 by GetLastElementMaximum, so all four old
        /// values are restored.
        /// </summary>
        internal void ValidateAndSetValues(int firstElement, int lastElement, int elementAperture, double elementStep)
        {
            int oldFirstElement = _firstElementValue;
            int oldLastElement = _lastElementValue;
            int oldElementAperture = _elementApertureValue;
            double oldElementStep = _elementStepValue;
            _firstElementValue = firstElement;
            _lastElementValue = lastElement;
            _elementApertureValue = elementAperture;
            _elementStepValue = elementStep;
            // The resolution reset and, for Linear, the read-only clear are not part of the
            // rollback and remain even when the values are rejected.
            _elementStepResolution = ElementStepResolution;
            if (_beamFormationType == FormationType.Linear)
            {
                _isElementStepReadOnly = false;
            }
            UpdateApertureLimits();
            UpdateFirstElementLimits();
            UpdateLastElementLimits();
            UpdateLastElementValue();
            _updateFirstElementValue();
            // Any difference means the request could not be reached within the limits. The step is
            // compared with a Double.Epsilon tolerance, so practically any difference counts.
            if (firstElement != _firstElementValue || lastElement != _lastElementValue ||
                elementAperture != _elementApertureValue || Comparison.AreNotEqual(elementStep, _elementStepValue, Double.Epsilon))
            {
                _firstElementValue = oldFirstElement;
                _lastElementValue = oldLastElement;
                _elementApertureValue = oldElementAperture;
                _elementStepValue = oldElementStep;
                // Limits are recomputed from the restored values so the cached maxima and minima
                // match them again.
                UpdateApertureLimits();
                UpdateFirstElementLimits();
                UpdateLastElementLimits();
            }
        }

        private BoundedValue<int> CreateFirstElement()
        {
            // The maximum is cached so the boundary delegate can return it; the minimum is fixed
            // at MinimalFirstElement, and its setter throws.
            _firstElementMaximumValue = GetFirstElementMaximum();
            return new BoundedValueBuilder<int>(nameof(CreateFirstElement))
                   {
                       NotificationLock = _notificationLock
                   }
                   .SetBoundaryStrategy(new FullBoundaryDelegated<int>(() => MinimalFirstElement, value =>
                                                                                                  {
                                                                                                      throw new NotSupportedException();
                                                                                                  },
                                                                       () => _firstElementMaximumValue, 
                                                                       value => { _firstElementMaximumValue = value; }))
                   .SetValue(() => _firstElementValue, _setFirstElement)
                   .BuildResult("ScanElements.FirstElement");
        }

        private BoundedValue<int> CreateLastElement()
        {
            _lastElementMinimumValue = GetLastElementMinimum();
            _lastElementMaximumValue = GetLastElementMaximum();
            // Clamps the starting value into [minimum, maximum] before the value exists: a
            // starting value of 128 with a 64-element probe becomes 64.
            _lastElementValue = Math.Min(Math.Max(_lastElementMinimumValue, _lastElementValue), _lastElementMaximumValue);
            return new BoundedValueBuilder<int>(nameof(CreateLastElement))
                   {
                       NotificationLock = _notificationLock
                   }
                   .SetBoundaryStrategy(new FullBoundaryDelegated<int>(() => _lastElementMinimumValue, value => { _lastElementMinimumValue = value; },
                                                                       () => _lastElementMaximumValue, (value => { _lastElementMaximumValue = value; })))
                   .SetValue(() => _lastElementValue, SetLastElement)
                   .BuildResult("ScanElements.LastElement");
        }

        /// <summary>
        /// Read-only value whose getter is _getLastUsedElement, so it reports first + aperture - 1
        /// on each read.
        /// </summary>
        private BoundedValue<int> CreateSectorialLastElement()
        {
            return new BoundedValueBuilder<int>(nameof(CreateSectorialLastElement))
                   {
                       NotificationLock = _notificationLock
                   }
                   .SetReadOnly(true)
                   .SetValue(_getLastUsedElement, SetLastElement)
                   .BuildResult("ScanElements.LastElement");
        }

        private BoundedValue<int> CreateElementAperture()
        {
            // Clamps the starting aperture into range before the value is built. Its limits come
            // only from GetMinimumElementAperture and GetMaximumElementAperture, and both boundary
            // setters throw.
            _elementApertureValue = GetValidElementAperture(_elementApertureValue);
            return new BoundedValueBuilder<int>(nameof(CreateElementAperture))
                   {
                       NotificationLock = _notificationLock
                   }
                   .SetBoundaryStrategy(new FullBoundaryDelegated<int>(GetMinimumElementAperture, value =>
                                                                                                  {
                                                                                                      throw new NotSupportedException();
                                                                                                  },
                                                                       GetMaximumElementAperture, 
                                                                       value =>
                                                                       {
                                                                           throw new NotSupportedException();
                                                                       }))
                   .SetValue(() => _elementApertureValue, SetElementAperture)
                   .BuildResult("ScanElements.ElementAperture");
        }

        /// <summary>
        /// With minimum 16 and maximum 64, a request of 8 becomes 16 and 80 becomes 64.
        /// </summary>
        private int GetValidElementAperture(int aperture)
        {
            int minimumElementAperture = GetMinimumElementAperture();
            int maximumElementAperture = GetMaximumElementAperture();
            return Clipping.Clip(aperture, minimumElementAperture, maximumElementAperture);
        }

        /// <summary>
        /// Mirrors the constructor switch: each formation type updates a different set of dependent
        /// values after the aperture changes.
        /// </summary>
        private void SetElementAperture(int aperture)
        {
            switch (_beamFormationType)
            {
                case FormationType.Linear:
                case FormationType.LinearAtZero:
                {
                    SetLinearElementAperture(aperture);
                    break;
                }
                case FormationType.Sectorial:
                {
                    SetSectorialElementAperture(aperture);
                    break;
                }
                case FormationType.Compound:
                case FormationType.Custom:
                {
                    SetCompoundElementAperture(aperture);
                    break;
                }
                case FormationType.CouplingCheck:
                {
                    SetLinearElementApertureOneLaw(aperture);
                    break;
                }
                default:
                    throw new NotSupportedException();
            }
        }
        
        /// <summary>
        /// A 1D probe (secondary axis below 2) allows a single element. Two-axis probes need one
        /// whole group: the secondary count for DmaSm, the primary count otherwise. With primary 16
        /// and secondary 4, that gives 4 for DmaSm and 16 otherwise.
        /// </summary>
        private int GetMinimumElementAperture()
        {
            if (_probeSecondaryAxisElementQuantity < 2 || _isProbeDmaSm)
            {
                return _probeSecondaryAxisElementQuantity;
            }
            return _probePrimaryAxisElementQuantity;
        }

        private int GetMaximumElementAperture()
        {
            if (_beamFormationType == FormationType.Sectorial)
            {
                return GetSectorialApertureMaximum();
            }
            return GetNonSectorialApertureMaximum();
        }

        /// <summary>
        /// The lower bound and the resolution share _elementStepResolution; the upper bound is read
        /// from GetElementStepMaximum on each access.
        /// </summary>
        private BoundedValue<double> CreateElementStep()
        {
            return new BoundedValueBuilder<double>(nameof(CreateElementStep))
                   {
                       NotificationLock = _notificationLock
                   }
                   .SetDelegatedBoundary(() => _elementStepResolution, GetElementStepMaximum)
                   .SetValue(() => _elementStepValue, SetElementStep)
                   .SetReadOnly(IsElementStepReadOnly, SetElementStepReadOnly)
                   .SetDelegatedResolution(() => _elementStepResolution, value => { _elementStepResolution = value; })
                   .BuildResult("ScanElements.ElementStep");
        }

        /// <summary>
        /// Stores the internal flag and raises the read-only notification so the change is
        /// reported.
        /// </summary>
        private void SetElementStepReadOnly(bool value)
        {
            _isElementStepReadOnly = value;
            ElementStep.NotifyReadOnlyPropertyChanged();
        }

        private bool IsElementStepReadOnly()
        {
            return _isElementStepReadOnly || _additionalScanElementStepReadOnlyFlag;
        }

        /// <summary>
        /// Highest first element that still leaves room for the full aperture: with 64 usable
        /// elements and aperture 16, the maximum is 49. The minimum of the uint and int operands is
        /// taken in long before the cast.
        /// </summary>
        private int GetFirstElementMaximum()
        {
            return (int)Math.Min(UsableConnectorElementQuantity, _probeElementQuantity) - _elementApertureValue + 1;
        }

        /// <summary>
        /// The last element must lie at or after the end of the first aperture: first 5 with
        /// aperture 8 gives 12.
        /// </summary>
        private int GetLastElementMinimum()
        {
            return Math.Max(1, _elementApertureValue + _firstElementValue - 1);
        }

        /// <summary>
        /// Bounded by both the usable connector elements and the probe's element count.
        /// </summary>
        private int GetLastElementMaximum()
        {
            return (int)Math.Min(UsableConnectorElementQuantity, _probeElementQuantity);
        }

        /// <summary>
        /// A step can be no larger than the aperture or the probe element count.
        /// </summary>
        private double GetElementStepMaximum()
        {
            return Math.Min(_elementApertureValue, _probeElementQuantity);
        }

        /// <summary>
        /// The sectorial aperture must fit between the current first element and the end of the
        /// usable connector range, so it shrinks as the first element moves right. Example: probe
        /// 64, connector aperture 32, usable 128. First 1 gives 32, first 113 gives 16, and the
        /// result is then rounded to whole groups.
        /// </summary>
        private int GetSectorialApertureMaximum()
        {
            int sectorialAperture = Math.Min(_probeElementQuantity, _connectorElementAperture);
            sectorialAperture = (int)Math.Min(sectorialAperture, UsableConnectorElementQuantity - _firstElementValue + 1);
            return GetDefaultProbeUsableElementsQuantity(sectorialAperture);
        }

        /// <summary>
        /// Rounds an element count down to whole groups along one axis of a two-axis probe. With
        /// primary 16 and secondary 4, a count of 40 becomes 32 when not DmaSm, and 42 becomes 40
        /// for DmaSm. A 1D probe keeps the count, and a probe with no secondary elements yields 0.
        /// </summary>
        private int GetDefaultProbeUsableElementsQuantity(int sectorialAperture)
        {
            if (_probeSecondaryAxisElementQuantity == 0) {return 0;}
            if (_probeSecondaryAxisElementQuantity == 1) {return sectorialAperture;}
            if (_isProbeDmaSm) {return sectorialAperture / _probeSecondaryAxisElementQuantity * _probeSecondaryAxisElementQuantity;}
            return sectorialAperture / _probePrimaryAxisElementQuantity * _probePrimaryAxisElementQuantity;
        }

        /// <summary>
        /// The smallest of the probe element count, the connector aperture divided by the
        /// footprint, and the usable connector elements. The division is integer, so aperture 33
        /// with footprint 2 gives 16.
        /// </summary>
        private int GetNonSectorialApertureMaximum()
        {            
            return (int)Math.Min(Math.Min(_probeElementQuantity, _connectorElementAperture / ProbeFootprint),UsableConnectorElementQuantity);
        }

        /// <summary>
        /// Snaps the first element, pushes the last element out far enough to hold the aperture,
        /// then pulls the first element back if the last element hit its maximum.
        /// </summary>
        private void SetFirstNonSectorialElement(int value)
        {
            using (new NotifyIfObservableValueChanged<int>(LastElement))
            {
                SetFirstElementValue(value);
                UpdateLastElementValue();
                UpdateNonSectorialFirstElementValue();
            }
        }

        /// <summary>
        /// The sectorial aperture maximum depends on the first element, so the aperture is clamped
        /// right after the first element moves.
        /// </summary>
        private void SetFirstSectorialElement(int value)
        {
            using (new NotifyIfObservableValueChanged<int>(ElementAperture))
            {
                SetFirstElementValue(value);
                UpdateApertureLimits();
            }
        }

        /// <summary>
        /// Two-axis probes only start on a group boundary. With 16 primary elements per group, a
        /// requested 20 becomes 17 (16 * (19 / 16) + 1); DmaSm uses the secondary count instead.
        /// </summary>
        private void SetFirstElementValue(int firstElement)
        {
            if(_probeSecondaryAxisElementQuantity == 1)
            {
                _firstElementValue = firstElement;
            }
            else if (_isProbeDmaSm)
                {
                _firstElementValue = _probeSecondaryAxisElementQuantity * ((firstElement - 1) / _probeSecondaryAxisElementQuantity) + 1;
            }
            else
            {
                _firstElementValue = _probePrimaryAxisElementQuantity * ((firstElement - 1) / _probePrimaryAxisElementQuantity) + 1;
            }
        }

        /// <summary>
        /// After the last element moves, the first element is pulled down so the aperture still
        /// fits. The last element is then clamped and snapped to the step grid.
        /// </summary>
        private void SetLastElement(int value)
        {
            using (new NotifyIfObservableValueChanged<int>(FirstElement))
            {
                _lastElementValue = value;
                _updateFirstElementValue();
                UpdateLastElementValue();
            }
        }

        /// <summary>
        /// A new step changes the step grid, so the last element is snapped again.
        /// </summary>
        private void SetElementStep(double value)
        {
            using (new NotifyIfObservableValueChanged<int>(LastElement))
            {
                _elementStepValue = value;
                UpdateLastElementValue();
            }
        }

        /// <summary>
        /// The aperture drives both the first element maximum and the last element minimum, so
        /// limits are refreshed before the values are clamped.
        /// </summary>
        private void SetLinearElementAperture(int value)
        {
            using (new NotifyIfObservableValueChanged<int>(FirstElement))
            using (new NotifyIfObservableValueChanged<int>(LastElement))
            using (new NotifyIfObservableValueChanged<double>(ElementStep))
            {
                UpdateElementApertureValue(value);
                UpdateFirstElementLimits();
                UpdateLastElementLimits();
                _updateFirstElementValue();
                UpdateLastElementValue();
            }
        }

        /// <summary>
        /// Coupling check uses a single law. After the normal aperture update, the last element is
        /// forced to first + aperture - 1 and the first element is rederived from it, so first 1
        /// with aperture 16 ends with last 16.
        /// </summary>
        private void SetLinearElementApertureOneLaw(int value)
        {
            SetLinearElementAperture(value);
            UpdateLastElementLimits();
            SetLastElement(value + FirstElement.Value - 1);
            SetFirstNonSectorialElementOneLaw(LastElement.Value - ElementAperture.Value + 1);
        }

        /// <summary>
        /// Sets the first element, then places the last element one aperture later so the scan
        /// covers exactly one aperture.
        /// </summary>
        private void SetFirstNonSectorialElementOneLaw(int value)
        {
            SetFirstNonSectorialElement(value);
            UpdateLastElementLimits();
            SetLastElement(value + _elementApertureValue - 1);            
        }

        /// <summary>
        /// Compound only clamps first and last element into the new limits; it does not snap the
        /// last element to a step.
        /// </summary>
        private void SetCompoundElementAperture(int value)
        {
            using (new NotifyIfObservableValueChanged<int>(FirstElement))
            using (new NotifyIfObservableValueChanged<int>(LastElement))
            {
                UpdateElementApertureValue(value);
                UpdateFirstElementLimits();
                UpdateLastElementLimits();
            }
        }

        /// <summary>
        /// 1D probes take the aperture as given; two-axis probes round it down to whole groups.
        /// </summary>
        private void UpdateElementApertureValue(int elementAperture)
        {
            if (_probeSecondaryAxisElementQuantity == 1)
            {
                _elementApertureValue = elementAperture;
            }
            else
            {
                _elementApertureValue = GetDefaultProbeUsableElementsQuantity(elementAperture);
            }
        }

        /// <summary>
        /// The sectorial last element is derived from first and aperture, so only the first element
        /// needs clamping.
        /// </summary>
        private void SetSectorialElementAperture(int value)
        {
            using (new NotifyIfObservableValueChanged<int>(FirstElement))
            {
                UpdateElementApertureValue(value);
                UpdateFirstElementLimits();
                _updateFirstElementValue();
            }
        }

        /// <summary>
        /// Sectorial keeps no separate last element to respect, so only the first element maximum
        /// applies.
        /// </summary>
        private void UpdateSectorialFirstElementValue()
        {
            _firstElementValue = Math.Min(_firstElementValue, _firstElementMaximumValue);
        }

        /// <summary>
        /// The first element may not start after last - aperture + 1: with last 64 and aperture 16,
        /// the first element can be at most 49.
        /// </summary>
        private void UpdateNonSectorialFirstElementValue()
        {
            _firstElementValue = Math.Min(_firstElementValue, _lastElementValue - _elementApertureValue + 1);
            _firstElementValue = Math.Min(_firstElementValue, _firstElementMaximumValue);
        }

        /// <summary>
        /// Keeps the last element at or after the end of the first aperture, clamps it into its
        /// limits, then snaps it to a step grid that starts at that aperture end. Example: first 1,
        /// aperture 16, last 64, step 5. The grid starts at 16, 64 - 16 = 48 and 48 % 5 = 3, so
        /// last becomes 61. A fractional step rounds up to the next whole number, and a step of 0
        /// collapses the last element onto the first.
        /// </summary>
        private void UpdateLastElementValue()
        {
            _lastElementValue = Math.Max(_lastElementValue, _firstElementValue + _elementApertureValue - 1);
            _lastElementValue = Math.Min(_lastElementValue, _lastElementMaximumValue);
            _lastElementValue = Math.Max(_lastElementValue, _lastElementMinimumValue);
            var virtualLastStep = _firstElementValue + _elementApertureValue - 1;
            _lastElementValue = _elementStepValue == 0 ? _firstElementValue : _lastElementValue - ((_lastElementValue - virtualLastStep) % (int)Math.Ceiling(_elementStepValue));
        }

        /// <summary>
        /// Lowers the aperture to the current maximum; it never raises the aperture back when the
        /// maximum grows.
        /// </summary>
        private void UpdateApertureValue()
        {
            int maximumElementAperture = GetMaximumElementAperture();
            _elementApertureValue = Math.Min(_elementApertureValue, maximumElementAperture);
        }

        /// <summary>
        /// Recomputes the first element maximum from the current aperture and usable range, then
        /// clamps the first element to it.
        /// </summary>
        private void UpdateFirstElementLimits()
        {
            _firstElementMaximumValue = GetFirstElementMaximum();
            _firstElementValue = Math.Min(_firstElementValue, _firstElementMaximumValue);
        }

        /// <summary>
        /// Same clamp as UpdateApertureValue: the aperture only moves down when a limit shrinks.
        /// </summary>
        private void UpdateApertureLimits()
        {
            int maximumElementAperture = GetMaximumElementAperture();
            _elementApertureValue = Math.Min(_elementApertureValue, maximumElementAperture);
        }

        /// <summary>
        /// These limits read the current first element and aperture, so callers update those first;
        /// the last element is then clamped into the new range.
        /// </summary>
        private void UpdateLastElementLimits()
        {
            _lastElementMinimumValue = GetLastElementMinimum();
            _lastElementMaximumValue = GetLastElementMaximum();
            _lastElementValue = Math.Max(_lastElementValue, _lastElementMinimumValue);
            _lastElementValue = Math.Min(_lastElementValue, _lastElementMaximumValue);
        }

        /// <summary>
        /// A first element beyond the new probe's element count is reset to 1, so a 32-element
        /// probe turns first 65 into 1. Otherwise the first element is clamped, the last element is
        /// updated, and the first element is rechecked against it.
        /// </summary>
        private void UpdateFirstAndLastElementForNewProbe()
        {
            if (_firstElementValue > _probeElementQuantity)
            {
                _firstElementValue = 1;
                _firstElementMaximumValue = GetFirstElementMaximum();
                UpdateLastElementForNewProbe();
            }
            else
            {
                UpdateFirstElementLimits();
                UpdateLastElementForNewProbe();
                _updateFirstElementValue();
            }
        }

        /// <summary>
        /// Sectorial reads its last element from first and aperture, so there is nothing to update
        /// here.
        /// </summary>
        private void UpdateLastElementForNewProbe()
        {
            if (_beamFormationType != FormationType.Sectorial)
            {
                UpdateLastElementLimits();
                UpdateLastElementValue();
            }
        }
    }
}
