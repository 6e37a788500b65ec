// --------------------------------------------------------------------------------------------------------------------
//    Summary : DGS sizing editor 
// --------------------------------------------------------------------------------------------------------------------
#region using directives

using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.Data;
using Minoza.Model.Diagnostic;
using Minoza.Model.Probe;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
using System;
using System.Collections.Generic;
using System.Linq;
using Comparison = BaseUtil.Net.Math.Comparison;

#endregion

namespace Minoza.Model.UltrasoundTechnology.Calibration.DGS
{
    /// <summary>
    /// This class handles the lifecycle of an attenuation table and manage it's entries. It uses the <see cref="ICalibrationService"/> using the main
    /// context's initial value for the attenuation to compute calibration results.
    /// 
    /// All values should be in this class the harmonized values from the user.
    /// </summary>
    internal class DgsEditor : IDgsEditor, IDisposable
    {
        #region Constants

        /// <summary>
        /// Default calibration block attenuation in dB/m. InitializeDgsWithDefaultValues writes it
        /// into every context. InitIgnoreList also gets it as the value that marks a first-context
        /// angle as Auto.
        /// </summary>
        private const double CalibrationBlockAttenuationDefaultValue = 0;
        /// <summary>
        /// Default specimen attenuation in dB/m. It is used the same way as the calibration block
        /// default: it fills every context when no DGS calibration exists, and it is the Auto
        /// marker passed to InitIgnoreList.
        /// </summary>
        private const double SpecimenAttenuationDefaultValue = 0;
        /// <summary>
        /// Lower bound of the registration level in meters (0.5 mm). InitRegistrationLevel and
        /// SetRegistrationLevel use it, and InitReflectorDiameter also uses it as the lower bound
        /// of the reflector diameter.
        /// </summary>
        private const double RegistrationLevelMinimumInMeter = 0.0005;
        /// <summary>
        /// Upper bound of the registration level in meters (25.4 mm). SetRegistrationLevel clips to
        /// it, and the registration level property reports it as its maximum.
        /// </summary>
        private const double RegistrationLevelMaximumInMeter = 0.0254;
        /// <summary>
        /// Fixed reflector diameters offered for dual-element probes, in millimeters.
        /// ReflectorDiameterAvailableValuesForProbeDual converts them to the property's unit each
        /// time it is read.
        /// </summary>
        private static readonly double[] ReflectorDiametersForProbeDualInMillimeters = new double[] { 1, 1.5, 2, 3, 5, 8 };
        /// <summary>
        /// Fixed registration levels offered for dual-element probes, in millimeters. They are
        /// converted to the registration level property's unit on each read.
        /// </summary>
        private static readonly double[] RegistrationLevelsForProbeDualInMillimeters = new double[] { 1, 1.5, 2, 3, 5, 8 };
        /// <summary>
        /// Reference refracted angles in degrees, in ascending order. InitSelectedAngle keeps only
        /// those between the group's smallest and largest refracted angle, and those become the
        /// selectable angles whose contexts anchor the per-context interpolation.
        /// </summary>
        private static readonly int[] DgsAngles = new[] { 0, 38, 45, 60, 70 };

        #endregion Constants

        #region Fields

        private readonly ChoiceProperty<DistanceGainSizingReflectorType> _reflectorType;
        private readonly NumericProperty<double> _warningCurve1;
        private readonly NumericProperty<double> _warningCurve2;
        private readonly NumericProperty<double> _warningCurve3;
        private readonly NumericProperty<double> _reflectorDiameter;
        private readonly NumericProperty<double> _calibrationBlockAttenuation;
        private readonly NumericProperty<double> _deltaVk;
        private readonly SimpleNumericProperty<double> _registrationLevel;
        private readonly NumericProperty<double> _deltaV;
        private readonly NumericProperty<double> _specimenAttenuation;
        private readonly SimpleChoiceProperty<Calibration.AttenuationType> _deltaVkType;
        private readonly SimpleChoiceProperty<Calibration.AttenuationType> _specimenAttenuationType;
        private readonly SimpleChoiceProperty<Calibration.AttenuationType> _calibrationBlockAttenuationType;
        /// <summary>
        /// Holds the group-wide DGS parameters (reflector type, diameter, deltaVt, registration
        /// level), which the property callbacks read and write. Angle-dependent values live in the
        /// three per-context arrays instead. GetDgsOutput builds a new input from the properties
        /// rather than passing this one on.
        /// </summary>
        private readonly DistanceGainSizingInput _input;
        /// <summary>
        /// Per-context arrays with one slot per context, sized in the constructor from the context
        /// count. The numeric properties show and edit only the slot at _contextIndex. The other
        /// slots are filled by ExtrapolateForEachContext from the anchor contexts.
        /// </summary>
        private readonly double[] _deltaVkIndB;
        private readonly double[] _calibrationBlockAttenuationIndBPerMeter;
        private readonly double[] _specimenAttenuationIndBPerMeter;
        /// <summary>
        /// Ignore lists hold DGS angles in degrees, not context indexes. An angle in a list reads
        /// as Auto: its context is left out of the anchors, so its value is derived by
        /// interpolation instead of being user-defined.
        /// </summary>
        private readonly List<int> _deltaVkIgnoreList = new List<int>();
        private readonly List<int> _specimenAttenuationIgnoreList = new List<int>();
        private readonly List<int> _calibrationBlockAttenuationIgnoreList = new List<int>();
        private readonly LocalObservableList<DistanceGainSizingReflectorType> _availableReflectorTypes = new LocalObservableList<DistanceGainSizingReflectorType>(null);
        /// <summary>
        /// Choice of the DGS angle being edited. Its setter moves _contextIndex to the context that
        /// belongs to that angle.
        /// </summary>
        private readonly SimpleChoiceProperty<int> _selectedAngle;
        /// <summary>
        /// DGS angles inside the group's refracted-angle range. _angleIndexes runs parallel to it:
        /// entry k is the context index found for _availableAngles[k].
        /// </summary>
        private readonly List<int> _availableAngles = new List<int>();
        private readonly List<int> _angleIndexes = new List<int>();
        private readonly ICompliance _curveCompliance;
        /// <summary>
        /// When true, the fields stay editable even after a DGS calibration has been accepted. See
        /// UpdateReadOnlyParametersStates and the registration level read-only lambda.
        /// </summary>
        private readonly bool _isLive;
        private readonly State _currentState;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructs the editor and initializes it.
        /// </summary>
        /// <param name="calibrationService">Database calibration service.</param>
        /// <param name="group">Current context group.</param>
        /// <param name="compliance">Compliance settings for warning curve.</param>
        /// <param name="isLive">Is this for live edit or not.</param>
        /// <param name="currentState">Current state. </param>
        public DgsEditor(ICalibrationService calibrationService, IPhasedArrayConventionalContextGroup group, ICompliance compliance = null, bool isLive = false, State currentState = State.Unknown)
        {
            this.BusinessGroup = group;
            this._isLive = isLive;
            // In the Analysis state, UpdateReadOnlyParametersStates keeps DeltaVt read-only while
            // the group is not locked by calibration.
            this._currentState = currentState;

            // Only conventional formations carry a conventional probe. Other formations leave
            // IsProbeDual false.
            if (this.BusinessGroup.BeamGenerationParameters.BeamFormationType == FormationType.Conventional)
            {
                IConventionalBeamGenerationParameters beamGenerationParameters = (IConventionalBeamGenerationParameters)this.BusinessGroup.BeamGenerationParameters;
                this.IsProbeDual = beamGenerationParameters.Probe.ProbeConfigurationType == ProbeConfigurationType.DualElement;
            }

            // The arrays must be allocated before InitializeDgs, which writes into every slot from
            // 0 to Contexts.Count - 1.
            int contextCount = this.BusinessGroup.Contexts.Count;
            this._deltaVkIndB = new double[contextCount];
            this._calibrationBlockAttenuationIndBPerMeter = new double[contextCount];
            this._specimenAttenuationIndBPerMeter = new double[contextCount];

            this._curveCompliance = compliance;

            this.CalibrationService = calibrationService;
            // The order of the Init calls matters. InitializeDgs fills _input and the arrays.
            // InitReflectorType reads _input.ReflectorType. InitSelectedAngle builds the angle
            // lists and the ignore lists from the filled arrays. The deltaVk and diameter builders
            // read _reflectorType for their initial read-only flag.
            this.InitializeDgs(out this._input, this.IsProbeDual);
            this.InitReflectorType(out this._reflectorType);
            // SetSelectedAngle runs inside this call, before the deltaVk and attenuation
            // properties exist. That is why its notifications use null-conditional calls.
            this.InitSelectedAngle(out this._selectedAngle);
            this.InitDeltaVk(out this._deltaVk, out this._deltaVkType);
            this.InitReflectorDiameter(out this._reflectorDiameter);
            this.InitCalibrationBlockAttenuation(out this._calibrationBlockAttenuation, out this._calibrationBlockAttenuationType);
            this.InitDeltaV(out this._deltaV);
            this.InitSpecimenAttenuation(out this._specimenAttenuation, out this._specimenAttenuationType);
            this.InitRegistrationLevel(out this._registrationLevel);
            // A warning curve property is created only when the compliance has an offset at that
            // index. Missing curves stay null, are exposed as null through WarningCurve1 to
            // WarningCurve3, and are skipped in Dispose.
            if (this._curveCompliance != null
                && this._curveCompliance.Offsets.Count > 0)
            {
                this.InitializeWarningCurve(0, this.SetCurve1Offset, out this._warningCurve1);
            }

            if (this._curveCompliance != null
                && this._curveCompliance.Offsets.Count > 1)
            {
                this.InitializeWarningCurve(1, this.SetCurve2Offset, out this._warningCurve2);
            }

            if (this._curveCompliance != null
                && this._curveCompliance.Offsets.Count > 2)
            {
                this.InitializeWarningCurve(2, this.SetCurve3Offset, out this._warningCurve3);
            }

            // Runs last, because it touches every property built above.
            this.UpdateReadOnlyParametersStates();
        }

        /// <summary>
        /// Recomputes which inputs may be edited. With an accepted calibration outside live mode,
        /// every DGS input is locked. Otherwise availability depends on the formation type, the
        /// selectable angles, the state and the reflector type.
        /// </summary>
        private void UpdateReadOnlyParametersStates()
        {
            bool isSpecimenAttenuationAvailable = this.BusinessGroup.BeamGenerationParameters.BeamFormationType == FormationType.Conventional;
            // True when at least one DGS angle falls inside the group's refracted-angle range.
            // Without any such angle there is no context to edit per angle.
            bool isAngleAvailable = this._selectedAngle.AvailableValues.Any();
            if (this.BusinessGroup.CalibrationState.DistanceGainSizingCalibrated.Value && !this._isLive)
            {
                this._reflectorType.IsReadOnly = true;
                this._deltaV.IsReadOnly = true;
                this._calibrationBlockAttenuation.IsReadOnly = true;
                this._specimenAttenuation.IsReadOnly = true;
                this._deltaVk.IsReadOnly = true;
                this._reflectorDiameter.IsReadOnly = true;
            }
            else
            {
                this._reflectorType.IsReadOnly = false;
                this._deltaV.IsReadOnly = this._currentState == State.Analysis;
                // Attenuations stay editable when there is any selectable angle or when the
                // formation is conventional. They become read-only only when both are missing.
                this._calibrationBlockAttenuation.IsReadOnly = !isAngleAvailable && !isSpecimenAttenuationAvailable;
                this._specimenAttenuation.IsReadOnly = !isAngleAvailable && !isSpecimenAttenuationAvailable;
                this.UpdateReadOnlyFromReflectorType();
            }

            // The registration level computes its read-only flag from its own lambda, so it only
            // needs a change notification here.
            this._registrationLevel.NotifyIsReadonlyPropertyChanged();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the database calibration service.
        /// </summary>
        protected ICalibrationService CalibrationService
        {
            // Calibration service that computes the DGS curve through
            // CalculateDistanceGainSizingCurve; set once in the constructor.
            get;
        }

        /// <summary>
        /// Gets the current context group.
        /// </summary>
        protected IPhasedArrayConventionalContextGroup BusinessGroup
        {
            // Group whose contexts size the per-context arrays and receive DeltaVt and accepted
            // calibrations; set once in the constructor.
            get;
        }

        /// <summary>
        /// Raised by HandleErrors when the output status is GainMaximumExceeded. In that case
        /// CalibrationFailed is not raised.
        /// </summary>
        public event Action GainMaximumExceeded;

        /// <summary>
        /// Raised by HandleErrors for any error status other than GainMaximumExceeded.
        /// </summary>
        public event Action CalibrationFailed;

        /// <inheritdoc />
        public INumericProperty<double> WarningCurve1 => this._warningCurve1;

        /// <inheritdoc />
        public INumericProperty<double> WarningCurve2 => this._warningCurve2;

        /// <inheritdoc />
        public INumericProperty<double> WarningCurve3 => this._warningCurve3;

        /// <inheritdoc/>
        public IChoiceProperty<DistanceGainSizingReflectorType> ReflectorType => this._reflectorType;

        /// <inheritdoc/>
        public INumericProperty<double> ReflectorDiameter => this._reflectorDiameter;

        /// <inheritdoc/>
        public IEnumerable<double> ReflectorDiameterAvailableValuesForProbeDual
        {
            get
            {
                // The converter is built from the property's unit at the moment this getter runs,
                // and Select is lazy. For example, with the unit set to inch, the 1 mm entry is
                // shown as about 0.0394.
                var unitConverter = new UnitConverter<double>(this.ReflectorDiameter.Unit, UnitType.Millimeter);
                return ReflectorDiametersForProbeDualInMillimeters.Select(x => unitConverter.Convert(x));
            }
        }

        /// <inheritdoc/>
        public INumericProperty<double> RegistrationLevel => this._registrationLevel;

        /// <inheritdoc/>
        public IEnumerable<double> RegistrationLevelAvailableValuesForProbeDual
        {
            get
            {
                var unitConverter = new UnitConverter<double>(this.RegistrationLevel.Unit, UnitType.Millimeter);
                return RegistrationLevelsForProbeDualInMillimeters.Select(x => unitConverter.Convert(x));
            }
        }

        /// <inheritdoc/>
        public INumericProperty<double> DeltaVt => this._deltaV;

        /// <inheritdoc/>
        public IChoiceProperty<Calibration.AttenuationType> SpecimenAttenuationType => this._specimenAttenuationType;

        /// <summary>
        /// The type value meaning the user enters the specimen attenuation for the selected angle.
        /// The corresponding getter returns it whenever the angle is not in the ignore list.
        /// </summary>
        public Calibration.AttenuationType EditSpecimenAttenuationItem => Calibration.AttenuationType.UserDefined;

        /// <inheritdoc/>
        public INumericProperty<double> SpecimenAttenuation => this._specimenAttenuation;

        /// <inheritdoc/>
        public IChoiceProperty<Calibration.AttenuationType> CalibrationBlockAttenuationType => this._calibrationBlockAttenuationType;

        public Calibration.AttenuationType EditCalibrationBlockAttenuationItem => Calibration.AttenuationType.UserDefined;

        /// <inheritdoc/>
        public INumericProperty<double> CalibrationBlockAttenuation => this._calibrationBlockAttenuation;

        /// <inheritdoc/>
        public IChoiceProperty<Calibration.AttenuationType> DeltaVkType => this._deltaVkType;

        public Calibration.AttenuationType EditDeltaVkTypeItem => Calibration.AttenuationType.UserDefined;

        /// <inheritdoc/>
        public INumericProperty<double> DeltaVk => this._deltaVk;

        /// <inheritdoc/>
        public IChoiceProperty<int> SelectedAngle => this._selectedAngle;

        /// <inheritdoc/>
        public bool IsProbeDual
        {
            get;
        }

        /// <inheritdoc/>
        public FormationType BeamFormationType => this.BusinessGroup.BeamGenerationParameters.BeamFormationType;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the current dgs results.
        /// </summary>
        /// <param name="contextIndex">The index of the context.</param>
        /// <param name="echoPosition">The echo position.</param>
        /// <param name="echoAmplitude">The echo amplitude.</param>
        /// <returns> The current dgs results.</returns>
        protected IDistanceGainSizingOutput GetDgsOutput(uint contextIndex, double echoPosition, double echoAmplitude)
        {
            // A new input is built from the current property values. Per-context values come from
            // the slot of the requested context, not the selected one. Diameter and registration
            // level are converted from their display unit to meters, and deltaVk is 0 unless the
            // reflector type is K1 or K2.
            DistanceGainSizingInput input = new DistanceGainSizingInput()
            {
                EchoFullPathPositionInSecond = echoPosition,
                EchoAmplitudeInPercent = echoAmplitude,
                DeltaVIndB = this.DeltaVt.Value,
                CalibrationBlockAttenuationIndBPerMeter = this._calibrationBlockAttenuationIndBPerMeter[(int)contextIndex],
                DeltaVkIndB = this.GetDeltaVkValue((int)contextIndex),
                ReflectorDiameterInMeter = UnitUtils.Convert(this.ReflectorDiameter.Value, this.ReflectorDiameter.Unit, UnitType.Meter),
                ReflectorType = this.ReflectorType.Value,
                RegistrationLevelInMeter = UnitUtils.Convert(this.RegistrationLevel.Value, this.RegistrationLevel.Unit, UnitType.Meter),
                SpecimenAttenuationIndBPerMeter = this._specimenAttenuationIndBPerMeter[(int)contextIndex],
                TargetGroup = this.BusinessGroup,
            };
            // Goes through the virtual method so a derived editor can replace the service call.
            IDistanceGainSizingOutput output = this.CalculateDistanceGainSizingCurve(contextIndex, input);
            return output;
        }

        /// <summary>
        /// Calculates the distance gain sizing curve.
        /// </summary>
        /// <param name="contextIndex">The index of the context.</param>
        /// <param name="echoPosition">The echo position.</param>
        /// <param name="echoAmplitude">The echo amplitude.</param>
        /// <returns> True if there is no error, else false.</returns>
        public bool CalculateDgs(uint contextIndex, double echoPosition, double echoAmplitude)
        {
            // Computes the curve for one context from an echo position (full path, in seconds) and
            // an amplitude in percent.
            IDistanceGainSizingOutput output = this.GetDgsOutput(contextIndex, echoPosition, echoAmplitude);
            // On error the output is never accepted; the matching event is raised and the caller
            // gets false.
            if (output.HasError())
            {
                this.HandleErrors(output);
                return false;
            }

            // Accept is applied before the read-only refresh so that the locking reflects the
            // state left by the accepted result.
            output.Accept();
            this.UpdateReadOnlyParametersStates();
            return true;
        }

        /// <summary>
        /// Does nothing for a null output or one without an error. A GainMaximumExceeded status
        /// raises only GainMaximumExceeded, and every other error raises CalibrationFailed.
        /// </summary>
        protected void HandleErrors(IDistanceGainSizingOutput output)
        {
            if (output == null)
            {
                return;
            }

            if (output.HasError())
            {
                if (output.Status == DistanceGainSizingStatus.GainMaximumExceeded)
                {
                    this.GainMaximumExceeded?.Invoke();
                    return;
                }

                this.CalibrationFailed?.Invoke();
            }
        }

        /// <summary>
        /// Calculates the DGS curve
        /// </summary>
        /// <param name="contextIndex">Beam index.</param>
        /// <param name="input">Dgs inputs.</param>
        protected virtual IDistanceGainSizingOutput CalculateDistanceGainSizingCurve(uint contextIndex, DistanceGainSizingInput input)
        {
            // Delegates to the service, passing the context index with the input.
            return this.CalibrationService.CalculateDistanceGainSizingCurve(contextIndex, input);
        }

        /// <summary>
        /// Updates the sscan factors and allow sscan dgs correction handling.
        /// </summary>
        public void UpdateSscanFactors()
        {
            // Groups of any other technology are left untouched.
            if (this.BusinessGroup.GroupTechnology != Technology.PhasedArrayUltrasound)
            {
                return;
            }

            // The factors are recomputed before the correction flag is set, so the correction
            // starts from updated factors.
            this.BusinessGroup.ForceUpdateSscanFactors();
            this.BusinessGroup.ApplySscanDgsCorrection = true;
        }

        /// <inheritdoc/>
        public void ResetCalibration()
        {
            // Only refreshes the read-only states. No stored DGS value is changed here.
            this.UpdateReadOnlyParametersStates();
        }

        /// <summary>
        /// The curve number (1, 2 or 3) is selected on the compliance before the offset is written,
        /// so the offset goes to that curve. The three setters differ only in that number.
        /// </summary>
        private void SetCurve1Offset(double value, double previousValue)
        {
            this._curveCompliance.CurrentCurve.Value = 1;
            this._curveCompliance.CurrentCurveOffSet.Value = value;
        }

        private void SetCurve2Offset(double value, double previousValue)
        {
            this._curveCompliance.CurrentCurve.Value = 2;
            this._curveCompliance.CurrentCurveOffSet.Value = value;
        }

        private void SetCurve3Offset(double value, double previousValue)
        {
            this._curveCompliance.CurrentCurve.Value = 3;
            this._curveCompliance.CurrentCurveOffSet.Value = value;
        }

        /// <summary>
        /// A group flagged as DGS-calibrated reloads its saved values. Any other group gets
        /// defaults, with the reflector type depending on isDual.
        /// </summary>
        private void InitializeDgs(out DistanceGainSizingInput input, bool isDual = false)
        {
            if (this.BusinessGroup.CalibrationState.DistanceGainSizingCalibrated.Value)
            {
                this.InitializeDgsWithSetupValues(out input);
            }
            else
            {
                this.InitializeDgsWithDefaultValues(out input, isDual);
            }
        }

        /// <summary>
        /// Echo data, calibration block attenuation, effective specimen attenuation and deltaVk in
        /// _input come from the first context only. Diameter, deltaVt, registration level and
        /// reflector type come from the group. The loop then restores every context's own deltaVk
        /// and attenuations into the arrays.
        /// </summary>
        private void InitializeDgsWithSetupValues(out DistanceGainSizingInput input)
        {
            var dgsInfo = this.BusinessGroup.Contexts.First().DgsInfo;

            input = new DistanceGainSizingInput()
            {
                TargetGroup = this.BusinessGroup,
                EchoAmplitudeInPercent = this.BusinessGroup.Contexts.First().DgsInfo.EchoAmplitude,
                EchoFullPathPositionInSecond = this.BusinessGroup.Contexts.First().DgsInfo.EchoPosition,
                ReflectorDiameterInMeter = this.BusinessGroup.DgsInfo.ReflectorDiameter,
                CalibrationBlockAttenuationIndBPerMeter = dgsInfo.CalibrationBlockAttenuation,
                DeltaVIndB = this.BusinessGroup.DgsInfo.DeltaVt,
                SpecimenAttenuationIndBPerMeter = dgsInfo.SpecimenEffectiveAttenuationIndBPerMeter,
                RegistrationLevelInMeter = this.BusinessGroup.DgsInfo.RegistrationLevel,
                ReflectorType = this.BusinessGroup.DgsInfo.ReflectorType,
                DeltaVkIndB = dgsInfo.DeltaVIndB,
            };

            for (int i = 0; i < this.BusinessGroup.Contexts.Count; i++)
            {
                IDGSContextInfo contextInfo = this.BusinessGroup.Contexts[i].DgsInfo;
                this._deltaVkIndB[i] = contextInfo.DeltaVk;
                this._calibrationBlockAttenuationIndBPerMeter[i] = contextInfo.CalibrationBlockAttenuation;
                this._specimenAttenuationIndBPerMeter[i] = contextInfo.SpecimenAttenuation;
            }
        }

        /// <summary>
        /// Defaults: 3 mm diameter and registration level, zero gain offsets, and zero attenuation
        /// in every context. Contexts whose refracted angle is 45, 60 or 70 degrees (within 1e-6)
        /// get deltaVk anchors of -2, 0 and 2 dB, and the others are filled by interpolation.
        /// </summary>
        private void InitializeDgsWithDefaultValues(out DistanceGainSizingInput input, bool isDual)
        {
            input = new DistanceGainSizingInput()
            {
                TargetGroup = this.BusinessGroup,
                EchoAmplitudeInPercent = 0,
                EchoFullPathPositionInSecond = 0,
                ReflectorDiameterInMeter = 3e-3,
                CalibrationBlockAttenuationIndBPerMeter = CalibrationBlockAttenuationDefaultValue,
                DeltaVIndB = 0,
                SpecimenAttenuationIndBPerMeter = SpecimenAttenuationDefaultValue,
                RegistrationLevelInMeter = 3e-3,
                ReflectorType = isDual ? DistanceGainSizingReflectorType.SDH : DistanceGainSizingReflectorType.FBH,
                DeltaVkIndB = 0,
            };
            // Despite its name, this list collects the contexts matching any of the three anchor
            // angles. It becomes the anchor list for ExtrapolateForEachContext.
            List<int> indexOf45Deg = new List<int>();
            for (int i = 0; i < this.BusinessGroup.Contexts.Count; i++)
            {
                if (Comparison.AreApproximatelyEqual(this.BusinessGroup.Contexts[i].BeamPositioning.RefractedAngle, 45, 1e-6))
                {
                    indexOf45Deg.Add(i);
                    this._deltaVkIndB[i] = -2;
                }
                else if (Comparison.AreApproximatelyEqual(this.BusinessGroup.Contexts[i].BeamPositioning.RefractedAngle, 60, 1e-6))
                {
                    indexOf45Deg.Add(i);
                    this._deltaVkIndB[i] = 0;
                }
                else if (Comparison.AreApproximatelyEqual(this.BusinessGroup.Contexts[i].BeamPositioning.RefractedAngle, 70, 1e-6))
                {
                    indexOf45Deg.Add(i);
                    this._deltaVkIndB[i] = 2.0f;
                }

                this._calibrationBlockAttenuationIndBPerMeter[i] = CalibrationBlockAttenuationDefaultValue;
                this._specimenAttenuationIndBPerMeter[i] = SpecimenAttenuationDefaultValue;
            }

            // Example with contexts at 40, 45, 50, 55 and 60 degrees: the anchors are 1 (-2) and 4
            // (0). Context 0 copies -2, contexts 2 and 3 get -1.333 and -0.667, and context 4
            // keeps 0. With no anchor at all, every context copies context 0.
            this.ExtrapolateForEachContext(this._deltaVkIndB, indexOf45Deg);
        }

        /// <summary>
        /// The diameter is written straight into _input in meters and shown in millimeters or
        /// inches. Its range is 0.5 mm to 0.1 m, and it starts read-only unless the reflector type
        /// is FBH or SDH.
        /// </summary>
        private void InitReflectorDiameter(out NumericProperty<double> reflectorDiameter)
        {
            reflectorDiameter =
                PropertyBuilderPool.Instance
                                    .GetLocalNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitReflectorDiameter))
                                    .SetValue(this._input.ReflectorDiameterInMeter)
                                    .SetCallback((value, previousValue) => { this._input.ReflectorDiameterInMeter = value; })
                                    .SetBoundary(RegistrationLevelMinimumInMeter, 0.1)
                                    .SetReadOnly(!(this._reflectorType.Value == DistanceGainSizingReflectorType.FBH) && !(this._reflectorType.Value == DistanceGainSizingReflectorType.SDH))
                                    .SetUnit(UnitType.Meter, Units.Instance.DistanceUnitType.ChoiceValue)
                                    .AddUnitParameters(UnitType.Millimeter,
                                        UnitProperties.GetDefaultIncrementList(UnitType.Millimeter),
                                        UnitProperties.GetDefaultIncrement(UnitType.Millimeter),
                                        UnitProperties.GetDefaultDecimalDigitCount(UnitType.Millimeter))
                                    .AddUnitParameters(UnitType.Inch,
                                        UnitProperties.GetDefaultIncrementList(UnitType.Inch),
                                        UnitProperties.GetDefaultIncrement(UnitType.Inch),
                                        UnitProperties.GetDefaultDecimalDigitCount(UnitType.Inch))
                                    .BuildResult(nameof(this.ReflectorDiameter));
        }

        /// <summary>
        /// The value reads and writes only the selected context's slot, within 0 to 500 dB/m. Each
        /// write re-interpolates the whole array from the user-defined angles.
        /// </summary>
        private void InitCalibrationBlockAttenuation(out NumericProperty<double> calibrationBlockAttenuation, out SimpleChoiceProperty<Calibration.AttenuationType> calibrationBlockAttenuationType)
        {
            calibrationBlockAttenuation =
                PropertyBuilderPool.Instance
                                    .GetLocalNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitCalibrationBlockAttenuation))
                                    .SetValue(this.GetCalibrationBlockAttenuationIndBPerMeterValue, this.SetCalibrationBlockAttenuationIndBPerMeterValue)
                                    .SetBoundary(0, 500)
                                    .SetUnit(UnitType.DecibelPerMeter, Units.Instance.AttenuationPerDistanceUnitType.ChoiceValue)
                                    .AddUnitParameters(UnitType.DecibelPerMeter,
                                        UnitProperties.GetDefaultIncrementList(UnitType.DecibelPerMeter),
                                        UnitProperties.GetDefaultIncrement(UnitType.DecibelPerMeter),
                                        UnitProperties.GetDefaultDecimalDigitCount(UnitType.DecibelPerMeter))
                                    .AddUnitParameters(UnitType.DecibelPerInch,
                                        UnitProperties.GetDefaultIncrementList(UnitType.DecibelPerInch),
                                        UnitProperties.GetDefaultIncrement(UnitType.DecibelPerInch),
                                        UnitProperties.GetDefaultDecimalDigitCount(UnitType.DecibelPerInch))
                                    .BuildResult(nameof(this._calibrationBlockAttenuation));

            // The Auto/UserDefined choice is read-only when the group has no selectable DGS angle.
            calibrationBlockAttenuationType =
                new SimpleChoiceProperty<Calibration.AttenuationType>(
                    this.GetCalibrationBlockAttenuationTypeValue,
                    this.SetCalibrationBlockAttenuationTypeValue,
                    availableValues: new Calibration.AttenuationType[] { Calibration.AttenuationType.Auto, Calibration.AttenuationType.UserDefined },
                    isReadonly: () => !this._availableAngles.Any());
        }

        /// <summary>
        /// The type is not stored anywhere: it is Auto exactly when the selected angle is in the
        /// ignore list.
        /// </summary>
        private Calibration.AttenuationType GetCalibrationBlockAttenuationTypeValue()
        {
            if (!this._calibrationBlockAttenuationIgnoreList.Contains(this.SelectedAngle.Value))
            {
                return Calibration.AttenuationType.UserDefined;
            }

            return Calibration.AttenuationType.Auto;
        }

        /// <summary>
        /// Auto adds the angle to the ignore list and UserDefined removes it; repeating the current
        /// choice changes nothing. The array is then rebuilt from the remaining anchors. For
        /// example, setting 60 to Auto between 45 and 70 overwrites the 60-degree context with the
        /// line between those two.
        /// </summary>
        private void SetCalibrationBlockAttenuationTypeValue(Calibration.AttenuationType value)
        {
            if (value == Calibration.AttenuationType.Auto && !this._calibrationBlockAttenuationIgnoreList.Contains(this.SelectedAngle.Value))
            {
                this._calibrationBlockAttenuationIgnoreList.Add(this.SelectedAngle.Value);
            }
            else if (value == Calibration.AttenuationType.UserDefined && this._calibrationBlockAttenuationIgnoreList.Contains(this.SelectedAngle.Value))
            {
                this._calibrationBlockAttenuationIgnoreList.Remove(this.SelectedAngle.Value);
            }

            List<int> extrapolationIndexList = this.GetExtrapolationIndex(this._calibrationBlockAttenuationIgnoreList);
            this.ExtrapolateForEachContext(this._calibrationBlockAttenuationIndBPerMeter, extrapolationIndexList);
        }

        private void InitDeltaV(out NumericProperty<double> deltaV)
        {
            // The bounds are read through delegates, so they follow the current acquisition gain
            // rather than a value captured at build time.
            deltaV = PropertyBuilderPool.Instance
                                         .GetLocalNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitDeltaV))
                                         .SetValue(this._input.DeltaVIndB)
                                         .SetCallback(this.SetDeltaVtCallback)
                                         .SetBoundary(this.GetMinimumDeltaVt, this.GetMaximumDeltaVt)
                                         .SetUnit(UnitType.Decibel)
                                         .AddUnitParameters(UnitType.Decibel,
                                                            UnitProperties.GetDefaultIncrementList(UnitType.Decibel),
                                                            UnitProperties.GetDefaultIncrement(UnitType.Decibel),
                                                            UnitProperties.GetDefaultDecimalDigitCount(UnitType.Decibel))
                                         .BuildResult(nameof(this.DeltaVt));
        }

        /// <summary>
        /// Kept in _input for the editor and pushed to the group at once. Derived editors may
        /// override this to change that behaviour.
        /// </summary>
        protected virtual void SetDeltaVtCallback(double value, double previousValue)
        {
            this._input.DeltaVIndB = value;
            this.BusinessGroup.SetDeltaVt(value);
        }

        /// <summary>
        /// Lower bound = gain minimum - current gain, floored at -20 dB. Example: minimum 0 and
        /// gain 30 give -30, so the result is -20.
        /// </summary>
        protected double GetMinimumDeltaVt()
        {
            var boundedValue = this.BusinessGroup.GroupGain.AcquisitionGain.Minimum - this.BusinessGroup.GroupGain.AcquisitionGain.Value;
            return boundedValue < -20 ? -20f : boundedValue;
        }

        /// <summary>
        /// Upper bound = gain maximum - current gain, capped at 60 dB. Example: maximum 80 and gain
        /// 30 give 50, which is kept. This keeps gain + DeltaVt inside the acquisition gain range
        /// while limiting the offset.
        /// </summary>
        protected double GetMaximumDeltaVt()
        {
            var boundedValue = this.BusinessGroup.GroupGain.AcquisitionGain.Maximum - this.BusinessGroup.GroupGain.AcquisitionGain.Value;
            return boundedValue > 60 ? 60f : boundedValue;
        }

        /// <summary>
        /// The deltaVk property is built without a logging handler. Its range is -20 to 20 dB, and
        /// it starts read-only unless the reflector type is K1 or K2.
        /// </summary>
        private void InitDeltaVk(out NumericProperty<double> deltaVk, out SimpleChoiceProperty<Calibration.AttenuationType> deltaVkType)
        {
            deltaVk =
                PropertyBuilderPool.Instance
                                    .GetLocalNumericPropertyBuilderInstance<double>(null, nameof(InitDeltaVk))
                                    .SetBoundary(-20f, 20f)
                                    .SetValue(this.GetDeltaVkValue, this.SetDeltaVkValue)
                                    .SetReadOnly(!(this._reflectorType.Value == DistanceGainSizingReflectorType.K1) && !(this._reflectorType.Value == DistanceGainSizingReflectorType.K2))
                                    .SetUnit(UnitType.Decibel)
                                    .AddUnitParameters(UnitType.Decibel,
                                                       UnitProperties.GetDefaultIncrementList(UnitType.Decibel),
                                                       UnitProperties.GetDefaultIncrement(UnitType.Decibel),
                                                       UnitProperties.GetDefaultDecimalDigitCount(UnitType.Decibel))
                                   .BuildResult(nameof(this._deltaVk));

            // The same Auto/UserDefined mechanism as the attenuations, backed by
            // _deltaVkIgnoreList.
            deltaVkType = new SimpleChoiceProperty<Calibration.AttenuationType>(
                                        this.GetDeltaVkTypeValue,
                                        this.SetDeltaVkTypeValue,
                                        availableValues: new Calibration.AttenuationType[] { Calibration.AttenuationType.Auto, Calibration.AttenuationType.UserDefined },
                                        isReadonly: () => !this._availableAngles.Any());
        }

        private double GetDeltaVkValue()
        {
            // Parameterless form used by the property; it reads the context of the selected angle.
            return this.GetDeltaVkValue(this._contextIndex);
        }

        /// <summary>
        /// Returns 0 for reflector types other than K1 and K2, while the stored array keeps its
        /// values. Switching back to K1 or K2 therefore shows the previous numbers again.
        /// </summary>
        private double GetDeltaVkValue(int contextIndex)
        {
            if (!IsValidReflectorTypeForDeltaVk(this.ReflectorType.Value))
            {
                return 0;
            }

            return this._deltaVkIndB[contextIndex];
        }

        /// <summary>
        /// The value is written into the selected context, and then all contexts are recomputed
        /// from the anchors. If the selected angle is Auto, its context is not an anchor, so the
        /// value just written can be replaced by the interpolation.
        /// </summary>
        private void SetDeltaVkValue(double value)
        {
            this._deltaVkIndB[this._contextIndex] = value;
            var extrapolationIndexList = this.GetExtrapolationIndex(this._deltaVkIgnoreList);
            this.ExtrapolateForEachContext(this._deltaVkIndB, extrapolationIndexList);
        }

        /// <summary>
        /// K1 and K2 are the only reflector types for which deltaVk is used, both in
        /// GetDeltaVkValue and in the read-only rules.
        /// </summary>
        private static bool IsValidReflectorTypeForDeltaVk(DistanceGainSizingReflectorType reflectorType) => reflectorType == DistanceGainSizingReflectorType.K1 ||
                   reflectorType == DistanceGainSizingReflectorType.K2;

        private double GetCalibrationBlockAttenuationIndBPerMeterValue()
        {
            // Reads only the selected context; the other slots are reached through GetDgsOutput or
            // extrapolation.
            return this._calibrationBlockAttenuationIndBPerMeter[this._contextIndex];
        }

        private void SetCalibrationBlockAttenuationIndBPerMeterValue(double value)
        {
            this._calibrationBlockAttenuationIndBPerMeter[this._contextIndex] = value;
            List<int> extrapolationIndexList = this.GetExtrapolationIndex(this._calibrationBlockAttenuationIgnoreList);
            this.ExtrapolateForEachContext(this._calibrationBlockAttenuationIndBPerMeter, extrapolationIndexList);
        }

        private double GetSpecimenAttenuationIndBPerMeterValue()
        {
            return this._specimenAttenuationIndBPerMeter[this._contextIndex];
        }

        /// <summary>
        /// Virtual, so derived editors can hook specimen attenuation edits. The base version writes
        /// the selected slot and re-interpolates from the user-defined angles.
        /// </summary>
        protected virtual void SetSpecimenAttenuationIndBPerMeterValue(double value)
        {
            this._specimenAttenuationIndBPerMeter[this._contextIndex] = value;
            var extrapolationIndexList = this.GetExtrapolationIndex(this._specimenAttenuationIgnoreList);
            this.ExtrapolateForEachContext(this._specimenAttenuationIndBPerMeter, extrapolationIndexList);
        }

        /// <summary>
        /// Context index that belongs to the selected DGS angle. Every per-context getter and
        /// setter uses it. It is 0 when the selected angle has no matching entry.
        /// </summary>
        private int _contextIndex;
        private int _selectedAngleValue;

        private int GetSelectedAngle()
        {
            return this._selectedAngleValue;
        }

        /// <summary>
        /// Maps the angle to its context through the two parallel lists. An angle that is not
        /// listed (for example 0 when no angle is available) maps to context 0. The notifications
        /// refresh every per-context display for the new context.
        /// </summary>
        private void SetSelectedAngle(int value)
        {
            this._selectedAngleValue = value;
            var angleIndex = this._availableAngles.IndexOf(value);
            this._contextIndex = (angleIndex != -1 ? this._angleIndexes[angleIndex] : 0);

            this._deltaVkType?.NotifyValuePropertyChanged();
            this._deltaVk?.NotifyValuePropertyChanged();
            this._calibrationBlockAttenuationType?.NotifyValuePropertyChanged();
            this._calibrationBlockAttenuation?.NotifyValuePropertyChanged();
            this._specimenAttenuation?.NotifyValuePropertyChanged();
            this._specimenAttenuationType?.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Returns the anchor contexts: those of available angles not in the ignore list, in
        /// _availableAngles order. Example: angles 45, 60 and 70 at contexts 3, 8 and 12 with {60}
        /// ignored give [3, 12].
        /// </summary>
        private List<int> GetExtrapolationIndex(IEnumerable<int> ignoreList)
        {
            var extrapolationIndexList = new List<int>();
            this._availableAngles.Except(ignoreList).ToList().ForEach(x => extrapolationIndexList.Add(this._angleIndexes[this._availableAngles.IndexOf(x)]));
            return extrapolationIndexList;
        }

        /// <summary>
        /// Rebuilds a per-context array from anchor contexts in three passes. Each anchor's value
        /// stays as stored. The anchors are expected in ascending order. Two equal consecutive
        /// anchors leave the inner loop empty, so the step computed for them is never applied.
        /// </summary>
        private void ExtrapolateForEachContext(double[] target, IReadOnlyList<int> indexes)
        {
            // Extrapolate the first missing selected angles from first selected angle
            {
                // With an empty anchor list this yields 0 and the loop does nothing. The last pass
                // then copies context 0 into every context.
                var firstNumber = indexes.FirstOrDefault();
                for (int i = 0; i < firstNumber; i++)
                {
                    target[i] = target[firstNumber];
                }
            }

            // Do a linear interpolation with two left values of DGSAngles
            var numberOfSelectedAngles = indexes.Count;
            if (numberOfSelectedAngles > 1)
            {
                for (int i = 1; i < numberOfSelectedAngles; i++)
                {
                    var angleIndex1 = indexes[i - 1];
                    var angleIndex2 = indexes[i];
                    var deltaAngle = angleIndex2 - angleIndex1;
                    // Equal step per context between two anchors. Example: 0 at context 2 and 6 at
                    // context 5 give steps of 2, so contexts 3 and 4 become 2 and 4.
                    var stepToFix = (target[angleIndex2] - target[angleIndex1]) / deltaAngle;
                    for (int j = angleIndex1 + 1; j < angleIndex2; j++)
                    {
                        target[j] = target[j - 1] + stepToFix;
                    }
                }
            }

            // Extrapolate  last few missing selected angles from last selected angle
            {
                var lastIndex = indexes.LastOrDefault();
                // Fills up to the group's context count; the arrays were sized from
                // Contexts.Count.
                var capacity = this.BusinessGroup.ContextsCount;
                for (int i = lastIndex; i < capacity; i++)
                {
                    target[i] = target[lastIndex];
                }
            }
        }

        /// <summary>
        /// Selects the DGS angles inside the group's refracted-angle range and finds the context
        /// for each. The ignore lists are then seeded from the current values, and the first angle
        /// is selected.
        /// </summary>
        private void InitSelectedAngle(out SimpleChoiceProperty<int> selectedAngle)
        {
            var minRefAngle = this.BusinessGroup.Contexts.Min(c => c.BeamPositioning.RefractedAngle);
            var maxRefAngle = this.BusinessGroup.Contexts.Max(c => c.BeamPositioning.RefractedAngle);
            this._availableAngles.Clear();

            foreach (var angle in DgsAngles)
            {
                if (minRefAngle <= angle && angle <= maxRefAngle)
                {
                    this._availableAngles.Add(angle);
                }
            }

            // contextIndex is not reset between angles, so each search resumes where the previous
            // one stopped. Example: contexts at 40, 45, 50, 55, 60, 65 and 70 degrees with
            // available angles 45, 60 and 70 give context indexes 1, 4 and 6.
            var contextIndex = 0;
            foreach (var a in this._availableAngles)
            {
                for (; contextIndex < this.BusinessGroup.ContextsCount; contextIndex++)
                {
                    if (this.BusinessGroup.Contexts[contextIndex].BeamPositioning.RefractedAngle >= a)
                    {
                        this._angleIndexes.Add(contextIndex);
                        break;
                    }
                }
            }

            this.InitIgnoreList(this._calibrationBlockAttenuationIgnoreList, this._calibrationBlockAttenuationIndBPerMeter, CalibrationBlockAttenuationDefaultValue);
            this.InitIgnoreList(this._specimenAttenuationIgnoreList, this._specimenAttenuationIndBPerMeter, SpecimenAttenuationDefaultValue);
            // deltaVk uses -2 as its Auto marker when the smallest refracted angle is below 45,
            // and NaN otherwise.
            var defaultValueOfDeltaVk = minRefAngle < 45 ? -2 : double.NaN;
            this.InitIgnoreList(this._deltaVkIgnoreList, this._deltaVkIndB, defaultValueOfDeltaVk);

            // Runs before the property exists, so _contextIndex is set for the Init calls that
            // follow. The choice is limited to _availableAngles, never read-only, and shown in
            // degrees.
            this.SetSelectedAngle(this._availableAngles.FirstOrDefault());
            selectedAngle = new SimpleChoiceProperty<int>(
                this.GetSelectedAngle,
                this.SetSelectedAngle,
                this._availableAngles,
                () => false,
                UnitType.Degree);
        }

        /// <summary>
        /// Marks an angle as Auto when its context's value looks derived rather than entered: equal
        /// to the default, lying on a straight line with its neighbours, or repeating the neighbour
        /// at an edge.
        /// </summary>
        private void InitIgnoreList(ICollection<int> ignoreList, double[] valueArray, double defaultValue)
        {
            // If there is only one available angle, no extrapolation needed, we ignore this value
            if (this._availableAngles.Count == 1)
            {
                var availableAngle = this._availableAngles[0];
                // With a single angle, the check reads context 0 and marks that angle Auto when
                // the value there is 0.
                if (Comparison.AreApproximatelyEqual(valueArray[0], 0, 1e-6))
                {
                    ignoreList.Add(availableAngle);
                    return;
                }
            }
            else
            {
                foreach (var a in this._availableAngles)
                {
                    var indexInAvailableAngles = this._availableAngles.IndexOf(a);
                    var indexInAngleIndexes = this._angleIndexes[indexInAvailableAngles];
                    var length = valueArray.Length;

                    // For the first element of array
                    if (indexInAngleIndexes == 0)
                    {
                        var attenuation = valueArray[indexInAngleIndexes];
                        var secondAttenuation = valueArray[indexInAngleIndexes + 1];
                        // True when at least one value differs from the first context's value,
                        // despite the name. A first value equal to the second is then taken as a
                        // backward fill.
                        var areAllTheAttenuationsNotEqual = valueArray.Any(x => !Comparison.AreApproximatelyEqual(x, attenuation));
                        if (Comparison.AreApproximatelyEqual(attenuation, defaultValue, 1e-6))
                        {
                            ignoreList.Add(a);
                        }
                        else if (areAllTheAttenuationsNotEqual && Comparison.AreApproximatelyEqual(attenuation, secondAttenuation, 1e-6))
                        {
                            ignoreList.Add(a);
                        }
                    }

                    // For elements between first and last element of array
                    else if (indexInAngleIndexes > 0 && indexInAngleIndexes < length - 1)
                    {
                        var firstIndex = indexInAngleIndexes - 1;
                        var secondIndex = indexInAngleIndexes + 1;
                        // Auto when the differences on both sides match within 1e-6. Example: 1,
                        // 2, 3 around the angle's context look interpolated; 1, 2, 4 do not.
                        var diff = valueArray[indexInAngleIndexes] - valueArray[firstIndex];
                        if (Comparison.AreApproximatelyEqual(valueArray[secondIndex] - valueArray[indexInAngleIndexes], diff, 1e-6))
                        {
                            ignoreList.Add(a);
                        }
                    }

                    // For the last element of array
                    else if (indexInAngleIndexes == length - 1)
                    {
                        // The last context is Auto when it repeats the previous context's value,
                        // which matches a forward fill.
                        if (Comparison.AreApproximatelyEqual(valueArray[indexInAngleIndexes], valueArray[indexInAngleIndexes - 1], 1e-6))
                        {
                            ignoreList.Add(a);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the calibration block attenuation: 0 to 500 dB/m on the selected context,
        /// re-interpolated from the user-defined angles on each write.
        /// </summary>
        private void InitSpecimenAttenuation(out NumericProperty<double> specimenAttenuation, out SimpleChoiceProperty<Calibration.AttenuationType> specimenAttenuationType)
        {
            specimenAttenuation =
                PropertyBuilderPool.Instance
                                    .GetLocalNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitSpecimenAttenuation))
                                    .SetValue(this.GetSpecimenAttenuationIndBPerMeterValue, this.SetSpecimenAttenuationIndBPerMeterValue)
                                    .SetBoundary(0, 500)
                                    .SetUnit(UnitType.DecibelPerMeter, Units.Instance.AttenuationPerDistanceUnitType.ChoiceValue)
                                    .AddUnitParameters(UnitType.DecibelPerMeter,
                                        UnitProperties.GetDefaultIncrementList(UnitType.DecibelPerMeter),
                                        UnitProperties.GetDefaultIncrement(UnitType.DecibelPerMeter),
                                        UnitProperties.GetDefaultDecimalDigitCount(UnitType.DecibelPerMeter))
                                    .AddUnitParameters(UnitType.DecibelPerInch,
                                        UnitProperties.GetDefaultIncrementList(UnitType.DecibelPerInch),
                                        UnitProperties.GetDefaultIncrement(UnitType.DecibelPerInch),
                                        UnitProperties.GetDefaultDecimalDigitCount(UnitType.DecibelPerInch))
                                    .BuildResult(nameof(this.SpecimenAttenuation));

            specimenAttenuationType = 
                new SimpleChoiceProperty<Calibration.AttenuationType>(
                    this.GetSpecimenAttenuationTypeValue, 
                    this.SetSpecimenAttenuationTypeValue, 
                    availableValues: new Calibration.AttenuationType[] { Calibration.AttenuationType.Auto, Calibration.AttenuationType.UserDefined },
                    isReadonly: () => !this._availableAngles.Any());
        }

        /// <summary>
        /// Auto exactly when the selected angle is in the specimen ignore list.
        /// </summary>
        private Calibration.AttenuationType GetSpecimenAttenuationTypeValue()
        {
            if (!this._specimenAttenuationIgnoreList.Contains(this.SelectedAngle.Value))
            {
                return Calibration.AttenuationType.UserDefined;
            }

            return Calibration.AttenuationType.Auto;
        }

        /// <summary>
        /// Toggles the selected angle in the specimen ignore list, then rebuilds the specimen array
        /// from the remaining anchors.
        /// </summary>
        private void SetSpecimenAttenuationTypeValue(Calibration.AttenuationType value)
        {
            if (value == Calibration.AttenuationType.Auto && !this._specimenAttenuationIgnoreList.Contains(this.SelectedAngle.Value))
            {
                this._specimenAttenuationIgnoreList.Add(this.SelectedAngle.Value);
            }
            else if (value == Calibration.AttenuationType.UserDefined && this._specimenAttenuationIgnoreList.Contains(this.SelectedAngle.Value))
            {
                this._specimenAttenuationIgnoreList.Remove(this.SelectedAngle.Value);
            }

            List<int> extrapolationIndexList = this.GetExtrapolationIndex(this._specimenAttenuationIgnoreList);
            this.ExtrapolateForEachContext(this._specimenAttenuationIndBPerMeter, extrapolationIndexList);
        }

        /// <summary>
        /// Auto exactly when the selected angle is in the deltaVk ignore list.
        /// </summary>
        private Calibration.AttenuationType GetDeltaVkTypeValue()
        {
            if (!this._deltaVkIgnoreList.Contains(this.SelectedAngle.Value))
            {
                return Calibration.AttenuationType.UserDefined;
            }

            return Calibration.AttenuationType.Auto;
        }

        /// <summary>
        /// Toggles the selected angle in the deltaVk ignore list, then rebuilds the deltaVk array
        /// from the remaining anchors.
        /// </summary>
        private void SetDeltaVkTypeValue(Calibration.AttenuationType value)
        {
            if (value == Calibration.AttenuationType.Auto && !this._deltaVkIgnoreList.Contains(this.SelectedAngle.Value))
            {
                this._deltaVkIgnoreList.Add(this.SelectedAngle.Value);
            }
            else if (value == Calibration.AttenuationType.UserDefined && this._deltaVkIgnoreList.Contains(this.SelectedAngle.Value))
            {
                this._deltaVkIgnoreList.Remove(this.SelectedAngle.Value);
            }

            List<int> extrapolationIndexList = this.GetExtrapolationIndex(this._deltaVkIgnoreList);
            this.ExtrapolateForEachContext(this._deltaVkIndB, extrapolationIndexList);
        }

        /// <summary>
        /// The unit parameters are taken from the unit system in effect at construction. The
        /// read-only flag is evaluated on demand from the calibration flag and live mode, which is
        /// why callers only notify it.
        /// </summary>
        private void InitRegistrationLevel(out SimpleNumericProperty<double> registrationLevel)
        {
            UnitParameters<double> registrationLevelUnitParameters = DefaultUnitParameters.GetStandardDistanceParameters(Units.Instance.CurrentUnitSystem.Value);
            registrationLevel = new SimpleNumericProperty<double>(
                this.GetRegistrationLevel,
                this.SetRegistrationLevel,
                () => RegistrationLevelMinimumInMeter,
                () => RegistrationLevelMaximumInMeter,
                () => this.BusinessGroup.CalibrationState.DistanceGainSizingCalibrated.Value && !this._isLive,
                registrationLevelUnitParameters);
        }

        protected double GetRegistrationLevel()
        {
            // Returns the value stored in _input, in meters.
            return this._input.RegistrationLevelInMeter;
        }

        /// <summary>
        /// Clips instead of rejecting. Example: 0.03 m is stored as 0.0254 and 0.0001 m as 0.0005.
        /// </summary>
        protected virtual void SetRegistrationLevel(double value)
        {
            double clippedValue = Clipping.Clip(value, RegistrationLevelMinimumInMeter, RegistrationLevelMaximumInMeter);
            this._input.RegistrationLevelInMeter = clippedValue;
        }

        /// <summary>
        /// Bounds and increments are copied from the compliance's current offset settings at
        /// construction, and the start value comes from Offsets[curveIndex]. Edits go through the
        /// given setter, which selects the matching curve and writes the offset. Values are shown
        /// in dB with one decimal digit.
        /// </summary>
        private void InitializeWarningCurve(int curveIndex, Action<double, double> setter, out NumericProperty<double> warningCurve)
        {
            double min = this._curveCompliance.CurrentCurveOffSet.Minimum;
            double max = this._curveCompliance.CurrentCurveOffSet.Maximum;
            IObservableReadOnlyList<double> availableValues = this._curveCompliance.CurrentCurveOffSet.IncrementsChoice.AvailableValues;
            double increment = this._curveCompliance.CurrentCurveOffSet.IncrementsChoice.Value;

            warningCurve =
                PropertyBuilderPool.Instance
                                    .GetLocalNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeWarningCurve))
                                    .SetUnit(UnitType.Decibel)
                                    .SetCallback(setter)
                                    .SetBoundary(min, max)
                                    .SetValue(this._curveCompliance.Offsets[curveIndex])
                                    .AddUnitParameters(UnitType.Decibel, availableValues, increment, 1)
                                    .BuildResult("WaringCurve");
        }

        /// <summary>
        /// Offered reflector types: conventional dual-element probes get SDH and Backwall.
        /// Conventional single probes get FBH, SDH and Backwall on a zero wedge angle, otherwise
        /// FBH, SDH, K1 and K2. Other formations get FBH and SDH plus Backwall, or K1 and K2 for
        /// linear and sectorial formations.
        /// </summary>
        private void InitReflectorType(out ChoiceProperty<DistanceGainSizingReflectorType> reflectorType)
        {
            if (this.BusinessGroup.BeamGenerationParameters.BeamFormationType == FormationType.Conventional)
            {
                IConventionalBeamGenerationParameters beamGenerationParameters = (IConventionalBeamGenerationParameters)this.BusinessGroup.BeamGenerationParameters;

                if (beamGenerationParameters.Probe.ProbeConfigurationType == ProbeConfigurationType.DualElement)
                {
                    this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.SDH);
                    this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.Backwall);
                }
                else
                {
                    if (Math.Abs(beamGenerationParameters.Probe.Wedge.Angle) < double.Epsilon)
                    {
                        this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.FBH);
                        this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.SDH);
                        this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.Backwall);
                    }
                    else
                    {
                        this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.FBH);
                        this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.SDH);
                        this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.K1);
                        this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.K2);
                    }
                }
            }
            else
            {
                this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.FBH);
                this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.SDH);
                // Any context with a refracted angle below double.Epsilon, which also includes
                // negative angles, adds Backwall. K1 and K2 are then not offered.
                if (this.BusinessGroup.Contexts.Any(x => x.BeamPositioning.RefractedAngle < double.Epsilon))
                {
                    this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.Backwall);
                }
                else
                {
                    if (this.BusinessGroup.FormationType == FormationType.Linear ||
                        this.BusinessGroup.FormationType == FormationType.Sectorial)
                    {
                        this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.K1);
                        this._availableReflectorTypes.Add(DistanceGainSizingReflectorType.K2);
                    }
                }
            }

            // The starting value comes from _input, which holds either the saved setup or the
            // default type.
            reflectorType = PropertyBuilderPool.Instance
                                               .GetLocalChoicePropertyBuilderInstance<DistanceGainSizingReflectorType>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitReflectorType))
                                               .Reset()
                                               .SetValue(this._input.ReflectorType)
                                               .SetCallback(this.SetReflectorType)
                                               .SetAvailableItems(this._availableReflectorTypes)
                                               .SetReadOnly(false)
                                               .BuildResult();
        }

        /// <summary>
        /// The new type is stored in _input first, because UpdateReadOnlyFromReflectorType and
        /// GetDeltaVkValue read it from there. The notifications matter because deltaVk reads as 0
        /// for non-K types, so the displayed values change with the type.
        /// </summary>
        private void SetReflectorType(DistanceGainSizingReflectorType value, DistanceGainSizingReflectorType previousValue)
        {
            this._input.ReflectorType = value;
            this.UpdateReadOnlyFromReflectorType();

            // The combobox should update even when selecting the previous value, hence the NotifyValuePropertyChanged
            this._deltaVkType?.NotifyValuePropertyChanged();

            this._deltaVk?.NotifyValuePropertyChanged();

            this._calibrationBlockAttenuationType?.NotifyValuePropertyChanged();

            this._calibrationBlockAttenuation?.NotifyValuePropertyChanged();

            this._specimenAttenuation?.NotifyValuePropertyChanged();

            this._specimenAttenuationType?.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// deltaVk is editable only for K1 or K2 and only when a DGS angle exists. The diameter is
        /// editable only for FBH or SDH. Any other type locks them.
        /// </summary>
        private void UpdateReadOnlyFromReflectorType()
        {
            if (this._deltaVk != null)
            {
                if (this._input.ReflectorType == DistanceGainSizingReflectorType.K1 ||
                    this._input.ReflectorType == DistanceGainSizingReflectorType.K2)
                {
                    this._deltaVk.IsReadOnly = !this._selectedAngle.AvailableValues.Any();
                }
                else
                {
                    if (!this._deltaVk.IsReadOnly)
                    {
                        this._deltaVk.IsReadOnly = true;
                    }
                }
            }

            if (this._reflectorDiameter != null)
            {
                if (this._input.ReflectorType == DistanceGainSizingReflectorType.FBH ||
                    this._input.ReflectorType == DistanceGainSizingReflectorType.SDH)
                {
                    this._reflectorDiameter.IsReadOnly = false;
                }
                else
                {
                    if (!this._reflectorDiameter.IsReadOnly)
                    {
                        this._reflectorDiameter.IsReadOnly = true;
                    }
                }
            }
        }

        #endregion Methods

        #region DISPOSABLE MANAGEMENT

        /// <summary>
        /// Implements IDisposable Pattern
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed because Dispose(true) has already released the managed
            // properties.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implements IDisposable Pattern
        /// </summary>
        /// <param name="disposing">True when calling from Dispose(), False when calling from Finalize()</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed property objects are released, and only on an explicit Dispose. The
            // null-conditional calls cover warning curves that were never created.
            if (!disposing)
            {
                return;
            }

            this._warningCurve1?.Dispose();
            this._warningCurve2?.Dispose();
            this._warningCurve3?.Dispose();
            this._reflectorDiameter?.Dispose();
            this._calibrationBlockAttenuation?.Dispose();
            this._deltaVk?.Dispose();
            this._deltaV?.Dispose();
            this._specimenAttenuation?.Dispose();
        }

        #endregion DISPOSABLE MANAGEMENT

        /// <summary>
        /// Array Clone copies the doubles, so a caller can change the returned array without
        /// touching the editor's per-context values.
        /// </summary>
        protected double[] GetCurrentAttenuations()
        {
            return this._specimenAttenuationIndBPerMeter.Clone() as double[];
        }

        /// <summary>
        /// Replaces every specimen attenuation at once. Null input or input whose length differs
        /// from the context count is ignored. The ignore lists are not re-seeded and no
        /// extrapolation runs; only the displayed value is refreshed.
        /// </summary>
        protected void UpdateAllAttenuations(double[] attenuations)
        {
            if (attenuations == null)
            {
                return;
            }

            if (attenuations.Length != this._specimenAttenuationIndBPerMeter.Length)
            {
                return;
            }

            for (int i = 0; i < attenuations.Length; i++)
            {
                this._specimenAttenuationIndBPerMeter[i] = attenuations[i];
            }

            this._specimenAttenuation.NotifyValuePropertyChanged();
        }

        internal void AcceptCalibration()
        {
            // Hands the result to the group first. The registration level's read-only lambda
            // depends on the group's calibration flag, so its state is re-notified afterwards.
            this.BusinessGroup.AcceptDgsCalibration();
            this._registrationLevel.NotifyIsReadonlyPropertyChanged();
        }
    }
}
