/*
 * Converts a phased-array transducer to and from its setup form, including its primary and
 * secondary axis layouts and its element list. On creation the elements are built first. The
 * wiring direction of each axis is not stored in the setup, so it is derived from the element
 * numbering before the axis layouts are created.
 */
using System;
using System.Linq;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Probe;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
	internal static class SetupablePhasedArrayTransducer
	{
		/// <summary>
		/// Frequency comes from ProbeFrequency. Rebuilding ProgrammationDate from its Ticks keeps
		/// the instant but gives DateTimeKind.Unspecified. Each element goes through the element
		/// converter, which throws on a null entry, and a null Elements list makes Select throw
		/// ArgumentNullException.
		/// </summary>
		public static PhasedArrayTransducerSetup ExtractSetup(IPhasedArrayTransducer phasedArrayTransducer)
		{
			if (phasedArrayTransducer == null)
			{
				throw new ArgumentNullException("phasedArrayTransducer");
			}
			return new PhasedArrayTransducerSetup
			{
                Housing = phasedArrayTransducer.Housing,
                Elevation = phasedArrayTransducer.Elevation,
                Model = phasedArrayTransducer.Model,
				Serie = phasedArrayTransducer.Serie,
				SerialNumber = phasedArrayTransducer.UserDefinedIdentifier,
                ProgrammationDate = new DateTime(phasedArrayTransducer.ProgrammationDate.Ticks),
                Frequency = phasedArrayTransducer.ProbeFrequency,
				PrimaryAxis = SetupablePhasedArrayAxisLayout.ExtractSetup(phasedArrayTransducer.PrimaryAxis),
				SecondaryAxis = SetupablePhasedArrayAxisLayout.ExtractSetup(phasedArrayTransducer.SecondaryAxis),
                Elements = phasedArrayTransducer.Elements.Select(SetupablePhasedArrayElement.ExtractSetup).ToList(),
				ProbeConfigurationType = SetupEnumsConverter.Convert(phasedArrayTransducer.ProbeConfigurationType)
			};
		}
		/// <summary>
		/// The ordered result only feeds the wiring direction helpers, and Elements receives the
		/// list as built from the setup. Frequency is written to both ProbeFrequency and
		/// InspectionFrequency, so the two always match after creation. A null SecondaryAxis
		/// produces a null secondary layout.
		/// </summary>
		public static PhasedArrayTransducer CreateFromSetup(PhasedArrayTransducerSetup newSetup)
		{
            ValidateSetup(newSetup);

			var elements = newSetup.Elements.Select(SetupablePhasedArrayElement.CreateFromSetup).ToList();
			var orderedElements = ElementsUtils.OrderElementsByNumber(elements);
			var primaryWiringDirection = ElementsUtils.GetPrimaryWiringDirectionFromOrderedList(orderedElements);
			var secondaryWiringDirection = ElementsUtils.GetSecondaryWiringDirectionFromOrderedList(orderedElements);
			var primaryAxisLayout = SetupablePhasedArrayAxisLayout.CreateFromSetup(newSetup.PrimaryAxis, primaryWiringDirection);
			var secondaryAxisLayout = SetupablePhasedArrayAxisLayout.CreateFromSetup(newSetup.SecondaryAxis, secondaryWiringDirection);

			return new PhasedArrayTransducer
			{
                Housing = newSetup.Housing,
                Elevation = newSetup.Elevation,
                Model = newSetup.Model,
				Serie = newSetup.Serie,
				UserDefinedIdentifier = newSetup.SerialNumber,
                ProgrammationDate = new DateTime(newSetup.ProgrammationDate.Ticks),
                ProbeFrequency = newSetup.Frequency,
                InspectionFrequency = newSetup.Frequency,
				PrimaryAxis = primaryAxisLayout,
				SecondaryAxis = secondaryAxisLayout,
				Elements = elements,
				ProbeConfigurationType = SetupEnumsConverter.Convert(newSetup.ProbeConfigurationType)
			};

		}
        /// <summary>
        /// Model, Serie, PrimaryAxis, Elements and Housing must be present. SecondaryAxis may be
        /// null because the axis converter passes null through.
        /// </summary>
        private static void ValidateSetup(PhasedArrayTransducerSetup setup)
        {
            if (setup == null)
                throw new ArgumentNullException("setup");
            if (setup.Model == null)
                throw new ArgumentNullException("Model");
            if (setup.Serie == null)
                throw new ArgumentNullException("Serie");
            if (setup.PrimaryAxis == null)
                throw new ArgumentNullException("PrimaryAxis");
            if (setup.Elements == null)
                throw new ArgumentNullException("Elements");
            if (setup.Housing == null)
                throw new ArgumentNullException("Housing");
        }
	}
}
