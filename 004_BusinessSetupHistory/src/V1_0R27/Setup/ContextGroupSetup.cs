/*
 * Holds a group's acquisition settings as public fields and decides whether two groups are equal
 * by value, which is the class's only behaviour. Equals returns false at the first mismatch among
 * the scalars, enums, filter, calibration state, alarms and context list. It then builds is_equal
 * from the reference gain and from whichever beam formation setup is set. Nested types such as
 * ContextSetup, FilterSetup and the alarm setups are compared through their own Equals, so
 * changing those classes changes what counts as an equal group. Floating values go through
 * AreApproximatelyEqual with a 1e-14 tolerance, while identifiers, flags and enums must match
 * exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathHelper = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup
{
	public class ContextGroupSetup : IEquatable<ContextGroupSetup>
	{
		/// <summary>
		/// Filter, ContextSetups and Alarms start as empty objects rather than null, so Equals can
		/// call into them on a freshly built group.
		/// </summary>
		public FilterSetup                               Filter                    = new();
		/// <summary>
		/// Contexts are compared pairwise by position with SequenceEqual, so the same contexts in a
		/// different order make two groups unequal.
		/// </summary>
		public List<ContextSetup>                        ContextSetups             = new();
		public uint                                      ID;
		public double                                    Gain;
		/// <summary>
		/// If both groups set this flag, ReferenceGain is compared. If both clear it, ReferenceGain
		/// is ignored. Groups that differ in the flag are never equal.
		/// </summary>
		public bool                                      HasAReferenceGain;
		public double                                    ReferenceGain;
		public double                                    SoftGain;
		public long                                      AScanStart;
		public long                                      AScanRange;
		public Enums.AscanExtraRangeType                 AScanExtraRangeType;
		public double                                    WedgeDelay;
		public double                                    SoundVelocity;
		public double                                    PulseWidth;
		public double                                    RejectionLevel;
		public double                                    ReferenceAmplitude;
		public uint                                      AScanPointQuantity;
		public bool                                      IsVideoFilterEnabled;
		public uint                                      AveragingFactor;
		public Enums.TransceiverMode                     TransceiverMode;
		public Enums.RectificationType                   RectificationType;
		public Enums.WaveType                            WaveType;
		public Enums.Technology                          GroupTechnology;
		public uint                                      ConnectorIdentifier;
		public Enums.Technology                          ConnectorTechnology;
		/// <summary>
		/// Equals takes the first non-null beam setup in the order conventional, sectorial, linear,
		/// compound. It returns false if this group also has any other beam setup set.
		/// </summary>
		public Conventional.ConventionalBeamSetup        ConventionalBeamSetup;
		public FocalLaws.SectorialBeamFormationSetup     SectorialBeamSetup;
		public FocalLaws.LinearBeamFormationSetup        LinearBeamSetup;
		public FocalLaws.CompoundBeamFormationSetup      CompoundBeamSetup;
		public Enums.BeamFormationType                   BeamFormationType;
		public Enums.PulseWidthType                      PulseWidthType;
		/// <summary>
		/// Compared with the lifted != operator, so two nulls match and null never matches a value.
		/// </summary>
		public uint?                                     AScanSynchronization;
		public List<Alarm.AlarmSetup>                    Alarms                    = new();
		public Calibration.CalibrationStateSetup         CalibrationState;
		public bool                                      IsAutoNumberOfPoints;
		public Enums.InspectionTechnique                 InspectionTechnique;
		public double                                    SmoothingFilter;

		/// <summary>
		/// Checks everything in the long condition first and returns as soon as one part fails. The
		/// reference gain and beam formation are examined only after all of it holds.
		/// </summary>
		public bool Equals(ContextGroupSetup other)
		{
			// A null argument gives false. The same instance gives true without any field being
			// compared.
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			if (!ContextSetups.SequenceEqual(other.ContextSetups))
			          return false;

			// Filter, CalibrationState and Alarms defer to their own Equals, and the static Equals
			// lets two null calibration states match. PulseWidth counts only when PulseWidthType
			// is not Auto. Because PulseWidthType must already match, two Auto groups with widths
			// 50 and 80 still pass.
			if (ID                                     != other.ID
			    || !MathHelper.Comparison.AreApproximatelyEqual(Gain,                                   other.Gain, 1e-14)
			    || !MathHelper.Comparison.AreApproximatelyEqual(AScanStart,                             other.AScanStart, 1e-14)
			    || !MathHelper.Comparison.AreApproximatelyEqual(AScanRange,                             other.AScanRange, 1e-14)
			    || !MathHelper.Comparison.AreApproximatelyEqual(WedgeDelay,                             other.WedgeDelay, 1e-14)
			    || !MathHelper.Comparison.AreApproximatelyEqual(SoundVelocity,                          other.SoundVelocity, 1e-14)
			    || !MathHelper.Comparison.AreApproximatelyEqual(RejectionLevel,                         other.RejectionLevel, 1e-14)
			    || !MathHelper.Comparison.AreApproximatelyEqual(ReferenceAmplitude,                     other.ReferenceAmplitude, 1e-14)
			    || HasAReferenceGain                != other.HasAReferenceGain
			    || AScanPointQuantity               != other.AScanPointQuantity
			    || IsVideoFilterEnabled             != other.IsVideoFilterEnabled
			    || AveragingFactor                  != other.AveragingFactor
			    || TransceiverMode                  != other.TransceiverMode
			    || InspectionTechnique              != other.InspectionTechnique
			    || RectificationType                != other.RectificationType
			    || !Filter.Equals(other.Filter)
			    || WaveType                         != other.WaveType
			    || GroupTechnology                  != other.GroupTechnology
			    || ConnectorIdentifier              != other.ConnectorIdentifier
			    || BeamFormationType                != other.BeamFormationType
			    || AScanExtraRangeType              != other.AScanExtraRangeType
			    || PulseWidthType                   != other.PulseWidthType
			    || (PulseWidthType                  != Enums.PulseWidthType.Auto && !MathHelper.Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, 1e-14))
			    || AScanSynchronization             != other.AScanSynchronization
			    || !Equals(CalibrationState,            other.CalibrationState)
			    || !Alarms.SequenceEqual(other.Alarms)
			    || IsAutoNumberOfPoints             != other.IsAutoNumberOfPoints
			    || !MathHelper.Comparison.AreApproximatelyEqual(SmoothingFilter,           other.SmoothingFilter, 1e-14)
			    || !MathHelper.Comparison.AreApproximatelyEqual(SoftGain,                  other.SoftGain, 1e-14))
			{
				return false;
			}


			// is_equal starts from the SoftGain result, and each later step can only clear it
			// through &=.
			bool is_equal = MathHelper.Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, 1e-14);

			// HasAReferenceGain is already known to be equal here, so this branch applies to both
			// groups or to neither. For example, two groups without a reference gain, with
			// ReferenceGain 3 and 6, still compare equal.
			if (HasAReferenceGain && other.HasAReferenceGain)
			{
				is_equal &= MathHelper.Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
			}

			// beam formation
			if (ConventionalBeamSetup != null)
			{
				// Compares this group's conventional setup with the other group's conventional
				// setup through that class's Equals.
				is_equal &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
				// This group must hold no other beam setup. For example, a group with both a
				// conventional and a linear setup ends as false here.
				is_equal &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
			}
			else if (SectorialBeamSetup != null)
			{
				// Follows the same rule as the conventional branch: compare the sectorial setups,
				// and require that this group sets no other beam setup.
				is_equal &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
				is_equal &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
			}
			else if (LinearBeamSetup != null)
			{
				// Follows the same rule for the linear setup.
				is_equal &= LinearBeamSetup.Equals(other.LinearBeamSetup);
				is_equal &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
			}
			else if (CompoundBeamSetup != null)
			{
				// Follows the same rule for the compound setup.
				is_equal &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
				is_equal &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
			}
			else
			{
				// A group with no beam setup equals only a group that also has no beam setup.
				is_equal &= other.ConventionalBeamSetup == null &&
				            other.SectorialBeamSetup == null &&
				            other.LinearBeamSetup == null &&
				            other.CompoundBeamSetup == null;
			}

			return is_equal;
		}

		/// <summary>
		/// Any object that is not a ContextGroupSetup becomes null through as, and so compares
		/// false.
		/// </summary>
		public override bool Equals(object other) => Equals(other as ContextGroupSetup);

		public override int GetHashCode() => base.GetHashCode();
	}
}
