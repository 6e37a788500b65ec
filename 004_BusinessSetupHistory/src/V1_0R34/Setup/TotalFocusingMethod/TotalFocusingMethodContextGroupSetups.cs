/*
 * Holds one group of total focusing method contexts: the context list, a computation zone, pulser
 * and receiver index lists, wave types, gains, sound velocities and the TCGAIM gain map. Equals
 * compares two groups field by field, using helpers that each handle nulls, velocity lists and
 * gain maps in their own way. ReferenceGain is compared only when both groups have one. Clone
 * builds a copy in which every list is new; contexts, the computation zone and the gain map rows
 * are copied, while the sound velocity items stay shared.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;

namespace BusinessSetupHistory.V1_0R34.Setup.TotalFocusingMethod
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

		public bool TCGAIMEnabled;

		public List<double[]> TCGAIMGainMap;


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

			// The doubles here use the default tolerance of AreApproximatelyEqual, while
			// ReferenceGain below uses 1e-14.
			bool isEqual = (Identifier == other.Identifier
				&& Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
				&& AreSameSequences(ContextSetups, other.ContextSetups)
				&& Equals(ComputationZoneSetup, other.ComputationZoneSetup)
				&& Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
				&& AreSameSequences(Pulsers, other.Pulsers)
				&& AreSameSequences(Receivers, other.Receivers)
				&& RectificationType == other.RectificationType
				&& AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission)
				&& AreSameSequences(WaveTypesInReception, other.WaveTypesInReception)
				&& InspectionTechnique == other.InspectionTechnique
				&& Comparison.AreApproximatelyEqual(Gain, other.Gain)
				&& Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain)
				&& (HasAReferenceGain == other.HasAReferenceGain)
				&& Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
				&& (IsScattererDirectional == other.IsScattererDirectional)
				&& AreSameVelocities(SoundVelocities, other.SoundVelocities)
				&& (TCGAIMEnabled == other.TCGAIMEnabled)
				&& AreSameGainMaps(TCGAIMGainMap, other.TCGAIMGainMap));
			// ReferenceGain counts only when both groups have one. If both flags are false,
			// different ReferenceGain values still give equal groups. If the flags differ, isEqual
			// is already false from the flag check.
			if (HasAReferenceGain && other.HasAReferenceGain)
			{
				isEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
			}

			return isEqual;
		}


		/// <summary>
		/// Two null lists are equal, and a null list never equals a non-null one. Otherwise the
		/// items must match in count and order, so pulsers [1, 2] and [2, 1] differ.
		/// </summary>
		private static bool AreSameSequences<T>(IEnumerable<T> list1, IEnumerable<T> list2)
		{
			if (list1 == null || list2 == null)
			{
				return list1 == null && list2 == null;
			}

			return list1.SequenceEqual(list2);
		}


		/// <summary>
		/// On vérifie si tout les WaveType de <param name="list1"/>
		/// sont équivalent à ceuw de <param name="list2"/>. Les WaveType
		/// manquent dans les listes ne sont pas pris en compte.
		/// </summary>
		/// <param name="list1">Liste de référence</param>
		/// <param name="list2">Liste a comparer.</param>
		/// <returns><c>true</c> uniquement si tout les WaveType de <param name="list1"/> sont equivalent a ceux de <param name="list2"/>.</returns>
		private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
		{
			// A null or empty list on either side skips the check entirely, so a group with no
			// velocities equals a group with any velocities.
			if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
			{
				return true;
			}

			foreach (SoundVelocitySetup velocity1 in list1)
			{
				// Only the first entry of list2 with the same WaveType is checked. Extra entries
				// on either side are ignored: if list1 has two wave types and list2 only one, just
				// that shared type decides.
				SoundVelocitySetup velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
				if (velocity2 != null && !velocity1.Equals(velocity2))
				{
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// Rows are matched by position. The maps need the same row count and each pair of rows the
		/// same length, and the values compare at the default tolerance.
		/// </summary>
		private static bool AreSameGainMaps(IReadOnlyList<double[]> gainMap1, IReadOnlyList<double[]> gainMap2)
		{
			if (gainMap1 == null && gainMap2 == null)
			{
				return true;
			}

			if (gainMap1 == null || gainMap2 == null)
			{
				return false;
			}

			if (gainMap1.Count != gainMap2.Count)
			{
				return false;
			}

			for (int i = 0; i < gainMap1.Count; i++)
			{
				var examinationGain = gainMap1[i];
				var examinationSetupsGain = gainMap2[i];
				if (examinationGain.Length != examinationSetupsGain.Length)
				{
					return false;
				}

				for (int j = 0; j < examinationGain.Length; j++)
				{
					if (!Comparison.AreApproximatelyEqual(examinationGain[j], examinationSetupsGain[j]))
					{
						return false;
					}
				}
			}

			return true;
		}


		/// <summary>
		/// Unlike the other setups, this overload requires the exact runtime type, so a subclass
		/// instance never equals a base-class instance.
		/// </summary>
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


		/// <summary>
		/// Equal groups always share an Identifier, so they hash alike. Groups that differ only in
		/// other fields share a hash.
		/// </summary>
		public override int GetHashCode()
		{
			return this.Identifier;
		}


		/// <summary>
		/// MemberwiseClone copies every field first; each non-null reference field below is then
		/// replaced with a new object, so changing the clone's lists leaves this group untouched.
		/// Passing an identifier overrides the copied one: Clone(5) yields Identifier 5.
		/// </summary>
		public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
		{
			TotalFocusingMethodContextGroupSetups clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
			if (identifier != null)
			{
				clone.Identifier = identifier.Value;
			}

			if (ContextSetups != null)
			{
				clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
				foreach (var contextSetup in ContextSetups)
				{
					// A memberwise copy is enough for each context, because
					// TotalFocusingMethodContextSetup holds only an int and doubles.
					TotalFocusingMethodContextSetup contextSetupClone = contextSetup.Clone();
					clone.ContextSetups.Add(contextSetupClone);
				}
			}

			clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

			if (Pulsers != null)
			{
				clone.Pulsers = new List<int>(Pulsers);
			}

			if (Receivers != null)
			{
				clone.Receivers = new List<int>(Receivers);
			}

			if (WaveTypesInTransmission != null)
			{
				clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
			}

			if (WaveTypesInReception != null)
			{
				clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
			}

			if (SoundVelocities != null)
			{
				// The list is new, but its SoundVelocitySetup items are shared with this instance.
				clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
			}

			if (TCGAIMGainMap != null)
			{
				// Each row array is cloned, copying its doubles, so editing a cell in the clone
				// leaves this group's map unchanged; a null row stays null.
				clone.TCGAIMGainMap = TCGAIMGainMap.Select(row => (double[])row?.Clone()).ToList();
			}

			return clone;
		}
	}
}
