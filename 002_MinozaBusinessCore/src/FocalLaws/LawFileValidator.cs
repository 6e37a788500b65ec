/*
 * Checks loaded focal-law data against hardware and context limits and records each failure as a
 * ValidationType in the caller's OpenResult. One Validate overload checks only the angle order of
 * raw law-file entries. The other runs six checks in a fixed order, and no check stops the ones
 * after it. Several checks add the same type, so one configuration can add
 * UnsupportedElementQuantity or ContextQuantity more than once.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.File;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Validation;

namespace Minoza.BusinessCore.FocalLaws
{
	public class LawFileValidator
	{
		public LawFileValidator(double phasedArrayReceiverDelayMaximum)
		{
			this.PhasedArrayReceiverDelayMaximum = phasedArrayReceiverDelayMaximum;
		}

		private double PhasedArrayReceiverDelayMaximum { get; }

		/// <summary>
		/// Only angle order is checked here; element, context and delay limits need the
		/// configuration overload.
		/// </summary>
		public void Validate(IReadOnlyList<LawFileSerializer.Law> laws, OpenResult results)
		{
			this.ValidateAnglesAreNotDecreasing(laws, results);
		}

		public void Validate(LawsConfiguration laws, IPhasedArrayProbeAssembly probeAssembly,
							 IContextGroupList contextGroupList, OpenResult results)
		{
			this.ValidateMaximumConnectorChannelQuantity(laws, probeAssembly, results);
			this.ValidateMaximumConnectorElementQuantity(laws, probeAssembly, results);
			this.ValidateMaximumConfiguredProbeElementQuantity(laws, probeAssembly, results);
			this.ValidateLawsQuantity(laws, contextGroupList, results);
			this.ValidateLawsQuantityPerGroup(laws, contextGroupList, results);
			this.ValidateElementOffDelays(laws, results);
		}

		internal void ValidateMaximumConnectorChannelQuantity(LawsConfiguration laws,
															  IPhasedArrayProbeAssembly probeAssembly,
															  OpenResult results)
		{
			// Compares the elements fired per law with the channels the connector can drive;
			// equality passes.
			if (laws.ElementsPerLaw > probeAssembly.MaximumChannelQuantity)
				results.Validation.Add(ValidationType.UnsupportedElementQuantity);
		}

		internal void ValidateMaximumConnectorElementQuantity(LawsConfiguration laws,
															  IPhasedArrayProbeAssembly probeAssembly,
															  OpenResult results)
		{
			// The highest element reached by any law must not exceed the connector's element
			// count.
			if (GetHighestElementNumber(laws) > probeAssembly.MaximumElementQuantity)
				results.Validation.Add(ValidationType.UnsupportedElementQuantity);
		}

		internal void ValidateMaximumConfiguredProbeElementQuantity(LawsConfiguration laws,
																	IPhasedArrayProbeAssembly probeAssembly,
																	OpenResult results)
		{
			// Throws if the probe assembly has no configured pulser, since Value is read directly.
			// The highest element reached by any law must be one of the probe's.
			var configuredElementCount = probeAssembly.ConfiguredProbePulser.Value.Pulser.Elements.Count;
			if (GetHighestElementNumber(laws) > configuredElementCount)
				results.Validation.Add(ValidationType.UnsupportedElementQuantity);
		}

		internal void ValidateLawsQuantity(LawsConfiguration laws, IContextGroupList contextGroupList,
										   OpenResult results)
		{
			// Whether a law count is acceptable is decided by the context group list, here and in
			// the per-group check.
			if (!contextGroupList.IsValidContextQuantities(laws.LawCount))
				results.Validation.Add(ValidationType.ContextQuantity);
		}

		internal void ValidateLawsQuantityPerGroup(LawsConfiguration laws,
												   IContextGroupList contextGroupList,
												   OpenResult results)
		{
			if (!contextGroupList.IsValidContextQuantityPerGroup(laws.LawCount))
				results.Validation.Add(ValidationType.ContextQuantity);
		}

		/// <summary>
		/// Applies the one maximum to both reception and transmission delays; only a delay strictly
		/// greater fails.
		/// </summary>
		internal void ValidateElementOffDelays(LawsConfiguration laws, OpenResult results)
		{
			foreach (var law in laws.Laws)
			{
				foreach (var element in law.Elements)
				{
					if (element.ReceptionDelay > this.PhasedArrayReceiverDelayMaximum ||
						element.TransmissionDelay > this.PhasedArrayReceiverDelayMaximum)
					{
						// Stops at the first offending element, so at most one InvalidElementDelay
						// is added however many delays exceed the limit.
						results.Validation.Add(ValidationType.InvalidElementDelay);
						return;
					}
				}
			}
		}

		internal void ValidateAnglesAreNotDecreasing(IReadOnlyList<LawFileSerializer.Law> laws, OpenResult results)
		{
			// The first law only sets the baseline; an empty or single-law list never fails.
			double? lastAngle = null;

			foreach (var law in laws)
			{
				if (!lastAngle.HasValue)
				{
					lastAngle = law.RefractedAngle;
					continue;
				}

				// Equal consecutive angles pass. For angles 10, 20, 15, the check fails at 15 and
				// returns.
				if (law.RefractedAngle < lastAngle)
				{
					results.Validation.Add(ValidationType.AnglesDecreasing);
					return;
				}

				lastAngle = law.RefractedAngle;
			}
		}

		/// <summary>
		/// Takes the larger of the highest first pulser and highest first receiver, then adds the
		/// per-law element count: maxima 32 and 40 with 16 elements per law give 56. An empty law
		/// list throws, since Max has no element to return.
		/// </summary>
		private static uint GetHighestElementNumber(LawsConfiguration laws)
		{
			var highestPulserElement = laws.Laws.Max(law => law.FirstPulser);
			var highestReceiverElement = laws.Laws.Max(law => law.FirstReceiver);
			var highestElement = highestPulserElement > highestReceiverElement
									 ? highestPulserElement
									 : highestReceiverElement;

			return highestElement + laws.ElementsPerLaw;
		}
	}
}
