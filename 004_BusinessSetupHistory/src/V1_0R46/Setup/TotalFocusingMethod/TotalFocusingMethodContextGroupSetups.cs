using System;
using System.Collections.Generic;
using System.Linq;

using Math = BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup.TotalFocusingMethod
{
	/// <summary>
	/// Set up of Total Focused Method (TFM) inspection context
	/// </summary>
	public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
	{
		/// <summary>
		/// The uncalibrated area setup
		/// </summary>
		public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();

		/// <summary>
		/// TFM Id
		/// </summary>
		public int Identifier;

		/// <summary>
		/// the index offset
		/// </summary>
		public double IndexOffset;

		/// <summary>
		/// TFM context list
		/// </summary>
		public List<TotalFocusingMethodContextSetup> ContextSetups;

		/// <summary>
		/// List of gates
		/// </summary>
		public List<BoxGateSetup> GateSetups = new List<BoxGateSetup>();

		/// <summary>
		/// The target computation zone measures
		/// </summary>
		public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

		/// <summary>
		/// The full matrix capture setting identifier
		/// </summary>
		public int FullMatrixCaptureSettingsIdentifier;

		/// <summary>
		/// the first pulser, starting at 0 for first element
		/// </summary>
		public int FirstPulser;

		/// <summary>
		/// The number of pulser elements in the pulser aperture
		/// </summary>
		public int PulserAperture;

		/// <summary>
		/// the first receiver, starting at 0 for first element
		/// </summary>
		public int FirstReceiver;

		/// <summary>
		/// The number of receiver elements in the receiver aperture
		/// </summary>
		public int ReceiverAperture;

		/// <summary>
		/// The rectification type identifier
		/// </summary>
		public RectificationType RectificationType;

		/// <summary>
		/// Kind of waves sent and captured in emission
		/// </summary>
		public List<WaveType> WaveTypesInTransmission;

		/// <summary>
		/// Kind of waves sent and captured in reception
		/// </summary>
		public List<WaveType> WaveTypesInReception;

		/// <summary>
		/// The inspection technique type for TFM inspection
		/// </summary>
		public TotalFocusingMethodInspectionTechnique InspectionTechnique;

		/// <summary>
		/// The gain calculated for the inspection
		/// In case of a HasAReferenceGain equal to true, it is the Reference Gain
		/// </summary>
		public double Gain;

		/// <summary>
		/// Whether this setup has a refence gain.
		/// </summary>
		public bool HasAReferenceGain;

		/// <summary>
		/// The reference gain.
		/// </summary>
		public double ReferenceGain;

		/// <summary>
		/// The offset gain calculated for the TFM inspection and set by the user.
		/// </summary>
		public double SoftGain;

		/// <summary>
		/// sound velocities
		/// </summary>
		public List<SoundVelocitySetup> SoundVelocities;

		/// <summary>
		/// Scatterer angle
		/// </summary>
		public double ScattererAngle;

		/// <summary>
		/// Directional scatterer configuration
		/// </summary>
		public bool IsScattererDirectional;

		/// <summary>
		/// specific setting for the creation of a compliance control
		/// </summary>
		public ComplianceSetup ComplianceSetup;

		/// <summary>
		/// reference amplitude of the group (depends on Scattering hypothesis chosen)
		/// </summary>
		public double ReferenceAmplitude;

		/// <summary>
		/// Indicates whether this group has been calibrated in TCG regarding the reference amplitude
		/// </summary>
		public bool IsTcgCalibrated;

		/// <summary>
		/// The source of the TFM data
		/// </summary>
		public TfmDataSource DataSource;

		/// <summary>
		/// TFM Imaging mode : Real / Amplitude
		/// </summary>
		public TfmMode TfmMode;

		/// <summary>
		/// A boolean indicating if the envelope is enabled.
		/// </summary>
		public bool IsEnvelopeEnabled;

		/// <summary>
		/// Phase coherence configuration
		/// </summary>
		public PhaseCoherenceConfigurationBackupSetup PhaseCoherenceBackup;

		/// <summary>
		/// VSA firing law setup
		/// </summary>
		public VsaFiringLawSetup VsaFiringLaw;

		/// <summary>
		/// VSA laws setup
		/// </summary>
		public List<VsaLawSetup> VsaLaws;

		/// <summary>
		/// White noise filter quantile
		/// </summary>
		public double WhiteNoiseFilterQuantile;

		/// <summary>
		/// White noise filter threshold
		/// </summary>
		public double WhiteNoiseFilterThreshold;

		/// <summary>
		/// White noise filter enabled
		/// </summary>
		public bool WhiteNoiseFilterEnabled;

		/// <summary>
		/// Indicates whether to use material attenuation coefficients for Amplitude Images that will be computed
		/// </summary>
		public bool UseMaterialAttenuationCoefficientsForAim;

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		public bool Equals( TotalFocusingMethodContextGroupSetups other )
		{
			// A null argument never equals; the checks below require GateSetups to be set on this
			// instance.
			if( other == null )
			{
				return false; // Only the same type is equal => No need to test further
			}

			if( ReferenceEquals( this, other ) )
			{
				return true; // same reference is the same object => No need to test further
			}

			// Integers and enums compare exactly, most doubles within the default tolerance of
			// AreApproximatelyEqual, and ReferenceAmplitude within 1e-14. ContextSetups, both wave
			// type lists and GateSetups match in order; the first three also match when null on both
			// sides. SoundVelocities and VsaLaws use looser helpers that
			// let a null or empty side match anything.
			bool isSame = Identifier == other.Identifier &&
			              Math.Comparison.AreApproximatelyEqual( IndexOffset, other.IndexOffset ) &&
			              ( AreSameSequences( ContextSetups, other.ContextSetups ) ) &&
			              Equals( ComputationZoneSetup, other.ComputationZoneSetup ) &&
			              Equals( FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier ) &&
			              RectificationType == other.RectificationType &&
			              AreSameSequences( WaveTypesInTransmission, other.WaveTypesInTransmission ) &&
			              AreSameSequences( WaveTypesInReception, other.WaveTypesInReception ) &&
			              InspectionTechnique == other.InspectionTechnique &&
			              Math.Comparison.AreApproximatelyEqual( Gain, other.Gain ) &&
			              Math.Comparison.AreApproximatelyEqual( SoftGain, other.SoftGain ) &&
			              HasAReferenceGain == other.HasAReferenceGain &&
			              AreSameVelocities( SoundVelocities, other.SoundVelocities ) &&
			              Math.Comparison.AreApproximatelyEqual( ScattererAngle, other.ScattererAngle ) &&
			              IsScattererDirectional == other.IsScattererDirectional &&
			              Equals( ComplianceSetup, other.ComplianceSetup ) &&
			              FirstPulser == other.FirstPulser &&
			              PulserAperture == other.PulserAperture &&
			              FirstReceiver == other.FirstReceiver &&
			              ReceiverAperture == other.ReceiverAperture &&
			              Math.Comparison.AreApproximatelyEqual( ReferenceAmplitude, other.ReferenceAmplitude, 1e-14 ) &&
			              IsTcgCalibrated == other.IsTcgCalibrated &&
			              Equals( UncalibratedArea, other.UncalibratedArea ) &&
			              GateSetups.SequenceEqual( other.GateSetups ) &&
			              DataSource == other.DataSource &&
			              Equals( PhaseCoherenceBackup, other.PhaseCoherenceBackup ) &&
			              TfmMode == other.TfmMode &&
			              IsEnvelopeEnabled == other.IsEnvelopeEnabled &&
			              Equals( VsaFiringLaw, other.VsaFiringLaw ) &&
			              AreVsaLawsEquivalent( VsaLaws, other.VsaLaws ) &&
			              Math.Comparison.AreApproximatelyEqual( WhiteNoiseFilterThreshold, other.WhiteNoiseFilterThreshold ) &&
			              Math.Comparison.AreApproximatelyEqual( WhiteNoiseFilterQuantile, other.WhiteNoiseFilterQuantile ) &&
			              WhiteNoiseFilterEnabled == other.WhiteNoiseFilterEnabled &&
			              UseMaterialAttenuationCoefficientsForAim == other.UseMaterialAttenuationCoefficientsForAim;

			// ReferenceGain only counts when both setups carry a reference gain. HasAReferenceGain
			// already had to match, so two setups without one compare equal whatever ReferenceGain
			// holds.
			if( HasAReferenceGain && other.HasAReferenceGain)
			{
				isSame = isSame && Math.Comparison.AreApproximatelyEqual( ReferenceGain, other.ReferenceGain, 1e-14 );
			}

			return isSame;
		}

		private static bool AreSameSequences<T>( IEnumerable<T> first, IEnumerable<T> second )
		{
			if( first == null || second == null )
			{
				return first == null && second == null;
			}

			return first.SequenceEqual( second );
		}

		public override bool Equals( object obj )
		{
			if( obj == null )
			{
				return false; // Only the same type is equal
			}

			if( ReferenceEquals( this, obj ) )
			{
				return true; // same reference is the same object
			}

			// GetType keeps a derived instance from equalling a base instance, so the comparison
			// gives the same answer in both directions.
			if( obj.GetType() != GetType() )
			{
				return false; // only the same type is equal
			}

			return Equals( (TotalFocusingMethodContextGroupSetups)obj );
		}

		public override int GetHashCode()
		{
			// Identifier is compared exactly in Equals, so equal setups always share a hash code.
			return Identifier;
		}

		/// <summary>
		/// Clone this instance
		/// </summary>
		/// <param name="identifier">Override the group identifier if provided</param>
		/// <returns></returns>
		public TotalFocusingMethodContextGroupSetups Clone( int? identifier = null )
		{
			// MemberwiseClone first copies every field by reference, and the steps below replace
			// the parts that must not be shared. UncalibratedArea, ComplianceSetup and
			// PhaseCoherenceBackup are not replaced, so the clone shares those instances with this
			// one.
			var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

			// Without an identifier the clone keeps this group's Identifier.
			if( identifier.HasValue )
			{
				clone!.Identifier = identifier.Value;
			}

			if( ContextSetups != null )
			{
				// Each context is cloned, so editing a context of the clone leaves the original
				// untouched.
				clone!.ContextSetups = new List<TotalFocusingMethodContextSetup>();
				foreach( TotalFocusingMethodContextSetup setup in ContextSetups )
				{
					TotalFocusingMethodContextSetup newSetup = setup.Clone();
					clone.ContextSetups.Add( newSetup );
				}
			}

			// The null-conditional call keeps a null zone null in the clone.
			clone!.ComputationZoneSetup = ComputationZoneSetup?.Clone();

			if( WaveTypesInTransmission != null )
			{
				clone!.WaveTypesInTransmission = new List<WaveType>( WaveTypesInTransmission );
			}

			if( WaveTypesInReception != null )
			{
				clone!.WaveTypesInReception = new List<WaveType>( WaveTypesInReception );
			}

			if( SoundVelocities != null )
			{
				// Only the list is new. The clone shares the SoundVelocitySetup instances with
				// this setup.
				clone!.SoundVelocities = new List<SoundVelocitySetup>( SoundVelocities );
			}

			clone!.GateSetups = GateSetups?.Select( g => new BoxGateSetup { Id = g.Id, Enabled = g.Enabled, Threshold = g.Threshold, DepthStart = g.DepthStart, DepthEnd = g.DepthEnd, IndexStart = g.IndexStart, IndexEnd = g.IndexEnd } ).ToList();

			clone!.VsaFiringLaw = VsaFiringLaw?.Clone();

			if( VsaLaws != null )
			{
				clone!.VsaLaws = new List<VsaLawSetup>();
				foreach( VsaLawSetup vsaLawSetup in VsaLaws )
				{
					clone.VsaLaws.Add( vsaLawSetup.Clone() );
				}
			}

			return clone;
		}

		private static bool AreSameVelocities( IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2 )
		{
			// A null or empty list on either side matches any other list, including a full one.
			if( list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0 )
			{
				return true;
			}

			foreach( SoundVelocitySetup velocity1 in list1 )
			{
				// Velocities pair up by WaveType, not by position. A wave type found on one side
				// only is ignored, and only the first entry of list2 with that type is compared.
				// Example: {L, S} against {L} compares the two L entries only.
				SoundVelocitySetup same = list2.FirstOrDefault( v => v.WaveType == velocity1.WaveType );
				if( same != null && !velocity1.Equals( same ) )
				{
					return false;
				}
			}

			return true;
		}
		private static bool AreVsaLawsEquivalent( List<VsaLawSetup> vsaLaws1, List<VsaLawSetup> vsaLaws2 )
		{
			// Null or empty lists get the same leniency as in AreSameVelocities. Otherwise the
			// laws must match one to one, in order.
			if( vsaLaws1 == null || vsaLaws1.Count == 0 || vsaLaws2 == null || vsaLaws2.Count == 0 )
			{
				return true;
			}

			if( vsaLaws1.Count != vsaLaws2.Count )
			{
				return false;
			}

			for( var lawId = 0; lawId < vsaLaws1.Count; lawId++ )
			{
				VsaLawSetup lawSetup1 = vsaLaws1[lawId];
				VsaLawSetup lawSetup2 = vsaLaws2[lawId];

				if( !lawSetup1.Equals( lawSetup2 ) )
				{
					return false;
				}
			}

			return true;
		}
	}
}
