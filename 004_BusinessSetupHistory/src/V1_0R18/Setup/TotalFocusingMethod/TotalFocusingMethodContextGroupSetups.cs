/*
 * Describes one TFM context group: its contexts, computation zone, capture settings reference,
 * element lists, wave types, gains and sound velocities. Equals compares nearly every field, lists
 * in order, but treats sound velocities loosely and compares reference gain only when both sides
 * have one. Clone builds a copy whose lists, nested contexts and zone are new objects, so edits to
 * the copy's lists leave the original alone. An optional identifier lets the copy take a new one.
 * FullMatrixCaptureTechnologySetup compares lists of these groups in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R18.Setup.Enums;

namespace BusinessSetupHistory.V1_0R18.Setup.TotalFocusingMethod
{
	public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
	{
		public int Identifier;
		public double IndexOffset;
		public List<TotalFocusingMethodContextSetup> ContextSetups;
		public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;
		public int FullMatrixCaptureSettingsIdentifier;
		public List<int> Pulsers;
		public List<int> Receivers;
		public RectificationType RectificationType;
		public List<WaveType> WaveTypesInTransmission;
		public List<WaveType> WaveTypesInReception;
		public TotalFocusingMethodInspectionTechnique InspectionTechnique;
		public double Gain;
		public bool HasAReferenceGain;
		public double ReferenceGain;
		public double SoftGain;
		public List<SoundVelocitySetup> SoundVelocities;
		public double ScattererAngle;
		public bool IsScattererDirectional;

		public bool Equals(TotalFocusingMethodContextGroupSetups other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}
			// Lists are order-sensitive and match when null on both sides. Doubles use the default
			// tolerance, except ReferenceGain below.
			var equals =
							Identifier == other.Identifier &&
							Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
							AreSameSequences(ContextSetups, other.ContextSetups) &&
							Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
							Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
							AreSameSequences(Pulsers, other.Pulsers) &&
							AreSameSequences(Receivers, other.Receivers) &&
							RectificationType == other.RectificationType &&
							AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) &&
							AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
							InspectionTechnique == other.InspectionTechnique &&
							Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
							Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) &&
							HasAReferenceGain == other.HasAReferenceGain &&
							AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
							Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
							IsScattererDirectional == other.IsScattererDirectional;


			// ReferenceGain counts only when both sides have one, and it uses a 1e-14 tolerance
			// argument instead of the default. When neither side has one, differing stored values
			// are ignored.
			if (HasAReferenceGain && other.HasAReferenceGain)
			{
				equals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
			}

			return equals;
		}

		/// <summary>
		/// Two null sequences match, and a null against a non-null never does. Otherwise the
		/// elements are compared in order with the default comparer.
		/// </summary>
		private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
		{
			if (first == null || second == null)
			{
				return first == null && second == null;
			}

			return first.SequenceEqual(second);
		}

		/// <summary>
		/// If either list is null or empty, the velocities are taken as matching. Otherwise each
		/// entry of list1 is checked against the first list2 entry with the same wave type, and a
		/// wave type missing from list2 is skipped; list2 entries with no partner in list1 are
		/// never looked at. For example, list1 with one wave type at 5900 gives true against list2
		/// with that type at 5900 plus another type, and false against that type at 5800.
		/// </summary>
		private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
		{
			if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
			{
				return true;
			}

			// one reference velocity is empty, this iis not take into account

			foreach (var velocity1 in list1)
			{
				var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);

				if (velocity2 != null)
				{
					if (!velocity1.Equals(velocity2))
					{
						return false;
					}
				}
			}

			return true;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((TotalFocusingMethodContextGroupSetups)obj);
		}

		public override int GetHashCode()
		{
			// Identifier is compared exactly in Equals, so equal groups always share this hash.
			return Identifier;
		}
		
		public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
		{
			var copy = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

			if (identifier.HasValue)
			{
				copy.Identifier = identifier.Value;
			}

			if (ContextSetups != null)
			{
				copy.ContextSetups = new List<TotalFocusingMethodContextSetup>();

				foreach (var contextSetup in ContextSetups)
				{
					var contextSetupCopy = contextSetup.Clone();
					copy.ContextSetups.Add(contextSetupCopy);
				}
			}

			copy.ComputationZoneSetup = ComputationZoneSetup?.Clone();

			if (Pulsers != null)
			{
				copy.Pulsers = new List<int>(Pulsers);
			}

			if (Receivers != null)
			{
				copy.Receivers = new List<int>(Receivers);
			}

			if (WaveTypesInTransmission != null)
			{
				copy.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
			}

			if (WaveTypesInReception != null)
			{
				copy.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
			}

			if (SoundVelocities != null)
			{
				// Only the list is new; the SoundVelocitySetup elements are the same objects in
				// the original and the copy.
				copy.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
			}

			return copy;
		}
	}
}
