using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Calibration;
using BusinessSetupHistory.V1_0R48.Setup.Conventional;
using BusinessSetupHistory.V1_0R48.Setup.Enums;
using BusinessSetupHistory.V1_0R48.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R48.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    /// <summary>
    /// Context group setup
    /// </summary>
    public class ContextGroupSetup : System.IEquatable<ContextGroupSetup>
    {
        /// <summary>
        /// <para></para>
        /// Up to 8 contexts per device <para></para>
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        
        /// <summary>
        /// <para></para>
        /// Every time an acquisition status is sent at the first index of the packet, modulo 2^16 <para></para>
        /// </summary>
        public uint ID;
        
        /// <summary>
        /// <para></para>
        /// Definition of the gain of the context [0.0 to 110.0] <para></para>
        /// </summary>
        public double Gain;
        
        /// <summary>
        /// This flag decides equality: ReferenceGain is compared only when it is true on both
        /// sides.
        /// </summary>
        public bool HasAReferenceGain;
        
        /// <summary>
        /// <para></para>
        /// Definition of the reference gain of the context [-96.0, 110.0] <para></para>
        /// </summary>
        public double ReferenceGain;
        
        /// <summary>
        /// <para></para>
        /// Definition of the soft Gain (0.0 to 48.0dB) <para></para>
        /// </summary>
        public double SoftGain;
        
        /// <summary>
        /// <para></para>
        /// A-Scan view start sample relative to pulse time. <para></para>
        /// </summary>
        public long AScanStart;
        
        /// <summary>
        /// <para></para>
        /// Definition of the programmed value of the A-Scan start in samples.
        ///     It is a physical parameter used to compute the A-Scan start time. <para></para>
        /// </summary>
        public long ProgrammedAScanStart;
        
        /// <summary>
        /// <para></para>
        /// A-Scan view end sample relative to pulse time. <para></para>
        /// </summary>
        public long AScanRange;
        
        /// <summary>
        /// <para></para>
        /// Definition of the programmed value of the A-Scan end in samples.
        ///     It is a physical parameter used to compute the A-Scan end time. <para></para>
        /// </summary>
        public long ProgrammedAScanRange;
        
        /// <summary>
        /// <para></para>
        /// Contain the ascan range extra type <para></para>
        /// </summary>
        public AscanExtraRangeType AScanExtraRangeType;
        
        /// <summary>
        /// <para></para>
        /// [0.0 to 10000.0us]
        ///     Definition of the wedge delay of the context. <para></para>
        /// </summary>
        public double WedgeDelay;
        
        public double SoundVelocity;
        
        /// <summary>
        /// <para></para>
        /// [0.0 to 1000.0us]
        ///     Definition of the pulse width time of the emitter pulse. <para></para>
        /// </summary>
        public double PulseWidth;
        
        /// <summary>
        /// <para></para>
        /// [0, 99] Definition of the rejection level of the context <para></para>
        /// </summary>
        public double RejectionLevel;

        /// <summary>
        /// <para></para>
        /// [1.0, 99] Definition of the reference amplitude level of the context <para></para>
        /// </summary>
        public double ReferenceAmplitude;
        
        public uint AScanPointQuantity;
        
        public bool IsVideoFilterEnabled;
        
        /// <summary>
        /// <para></para>
        /// Averaging factor for BSCAN view. <para></para>
        /// </summary>
        public uint AveragingFactor;
        
        /// <summary>
        /// <para></para>
        /// Specific context global configurations <para></para>
        /// </summary>
        public TransceiverMode TransceiverMode;
        
        /// <summary>
        /// <para></para>
        /// Rectification method for the context.
        /// <para></para>
        /// Equal to RectificationType.NotSupported for SW Probe contexts
        /// 
        /// </summary>
        public RectificationType RectificationType;
        
        /// <summary>
        /// <para></para>
        /// Compression wave type <para></para>
        /// </summary>
        public WaveType WaveType;
        
        public FilterSetup Filter = new FilterSetup();
        
        public Technology GroupTechnology;
        
        /// <summary>
        /// <para></para>
        /// Definition of the selected connector port. This parameter is unknown during the setup
        ///     validation. The configurator should send the information later once the connector is
        ///     selected. The setup identifier should also be updated based on this parameter. <para></para>
        /// </summary>
        public uint ConnectorIdentifier;
        
        public Technology ConnectorTechnology;
        
        /// <summary>
        /// The five beam setups default to null. Equality treats a null one as equal only to
        /// another null.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup = null;
        
        public SectorialBeamFormationSetup SectorialBeamSetup = null;
        
        public LinearBeamFormationSetup LinearBeamSetup = null;
        
        public CompoundBeamFormationSetup CompoundBeamSetup = null;
        
        public CustomBeamFormationSetup CustomBeamSetup = null;
        
        public BeamFormationType BeamFormationType;
        
        /// <summary>
        /// When Auto, PulseWidth takes no part in equality.
        /// </summary>
        public PulseWidthType PulseWidthType;
        
        /// <summary>
        /// <para></para>
        /// The context that is synchronized on this context.
        ///     Can be null if not synchronized. <para></para>
        /// </summary>
        public uint? AScanSynchronization;
        
        /// <summary>
        /// <para></para>
        /// Sensity calibration state
        ///     Note: Software 4.5.2 always in Ready state for NDT03 devices. <para></para>
        /// </summary>
        public CalibrationStateSetup CalibrationState;
        
        public bool IsAutoNumberOfPoints;
        
        public InspectionTechnique InspectionTechnique;
        
        public double SmoothingFilter;
        
        public SizingType SizingType;
        
        public ComplianceSetup ComplianceSetup;
        
        public AscanSampleInformation AscanSampleInformation;

        public MergedBScanWindowSetup MergedBScanWindow;
        
        /// <summary>
        /// Two groups are equal when their context lists match in order and every compared field
        /// matches, with doubles agreeing within 1e-14 as Comparison measures it. A null argument
        /// gives false.
        /// </summary>
        public bool Equals(ContextGroupSetup other)
        { 
            if (other == null)
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            //also compare Contexts List
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // ProgrammedAScanStart, ProgrammedAScanRange, ConnectorTechnology and ComplianceSetup
            // take no part in this comparison. PulseWidthType is compared before the Auto test, so
            // testing only this side's type covers both. Filter must not be null on this side or
            // the call throws. CalibrationState goes through the static Equals, so two nulls match
            // and one null does not.
            bool equals = ID == other.ID &&
                          Comparison.AreApproximatelyEqual(Gain, other.Gain, 0.00000000000001) &&
                          Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, 0.00000000000001) &&
                          Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, 0.00000000000001) &&
                          Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 0.00000000000001) &&
                          Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, 0.00000000000001) &&
                          Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, 0.00000000000001) &&
                          Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, 0.00000000000001) &&
                          HasAReferenceGain == other.HasAReferenceGain &&
                          AScanPointQuantity == other.AScanPointQuantity &&
                          IsVideoFilterEnabled == other.IsVideoFilterEnabled &&
                          AveragingFactor == other.AveragingFactor &&
                          TransceiverMode == other.TransceiverMode &&
                          InspectionTechnique == other.InspectionTechnique &&
                          RectificationType == other.RectificationType &&
                          Filter.Equals(other.Filter) &&
                          WaveType == other.WaveType &&
                          GroupTechnology == other.GroupTechnology &&
                          ConnectorIdentifier == other.ConnectorIdentifier &&
                          BeamFormationType == other.BeamFormationType &&
                          AScanExtraRangeType == other.AScanExtraRangeType &&
                          PulseWidthType == other.PulseWidthType &&
                          (PulseWidthType == PulseWidthType.Auto || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, 0.00000000000001)) &&
                          AScanSynchronization == other.AScanSynchronization &&
                          Equals(CalibrationState, other.CalibrationState) &&
                          IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                          Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, 0.00000000000001) &&
                          Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, 0.00000000000001) &&
                          SizingType == other.SizingType;

            // HasAReferenceGain already had to match above, so ReferenceGain is compared only when
            // both groups carry one. Without one, any leftover value is ignored.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                equals = equals && Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 0.00000000000001);
            }

            // For each optional member, a null here matches only a null on the other side.
            // Otherwise that member's own Equals decides, including against a null.
            bool conventionalBeamEquals = ConventionalBeamSetup?.Equals(other.ConventionalBeamSetup) ?? other.ConventionalBeamSetup == null;
            bool sectorialBeamEquals = SectorialBeamSetup?.Equals(other.SectorialBeamSetup) ?? other.SectorialBeamSetup == null;
            bool linearBeamEquals = LinearBeamSetup?.Equals(other.LinearBeamSetup) ?? other.LinearBeamSetup == null;
            bool compoundBeamEquals = CompoundBeamSetup?.Equals(other.CompoundBeamSetup) ?? other.CompoundBeamSetup == null;
            bool customBeamEquals = CustomBeamSetup?.Equals(other.CustomBeamSetup) ?? other.CustomBeamSetup == null;
            bool asiEquals = AscanSampleInformation?.Equals(other.AscanSampleInformation) ?? other.AscanSampleInformation == null;
            bool mbwEquals = MergedBScanWindow?.Equals(other.MergedBScanWindow) ?? other.MergedBScanWindow  == null;

            return equals && conventionalBeamEquals && sectorialBeamEquals && linearBeamEquals && compoundBeamEquals && customBeamEquals && asiEquals && mbwEquals;
        }

        /// <summary>
        /// Null, or any object that is not a ContextGroupSetup, compares unequal.
        /// </summary>
        public override bool Equals(object other)
        {
           return Equals(other as ContextGroupSetup);
        }

        /// <summary>
        /// Equals compares doubles with a tolerance, so a constant hash keeps equal groups hashing
        /// alike. Every group lands in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
