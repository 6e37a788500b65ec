/*
 * Converts a whole phased-array probe to and from PhasedArrayProbeSetup, handing the pulser,
 * receiver and wedge to the transducer and wedge converters. The model keeps one Wedge reference
 * while the setup has separate Wedge and DualWedge slots, so the wedge's runtime type decides
 * which slot is filled.
 */
using System;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
	public static class SetupablePhasedArrayProbe
	{
		/// <summary>
		/// Receiver goes through the transducer converter, which throws on null, so extraction
		/// needs both a pulser and a receiver. A wedge implementing IPhasedArraySingleWedge fills
		/// Wedge, one implementing IPhasedArrayDualWedge fills DualWedge, and any other wedge
		/// leaves both null.
		/// </summary>
		public static PhasedArrayProbeSetup ExtractSetup(PhasedArrayProbe phasedArrayProbe)
		{
			if (phasedArrayProbe == null)
			{
				throw new ArgumentNullException("phasedArrayProbe");
			}
			PhasedArrayProbeSetup phasedArrayProbeSettings = new PhasedArrayProbeSetup();
			phasedArrayProbeSettings.Orientation=SetupEnumsConverter.Convert(phasedArrayProbe.Orientation);
			phasedArrayProbeSettings.ProbeType=SetupEnumsConverter.Convert(phasedArrayProbe.ProbeType);
			phasedArrayProbeSettings.Pulser=SetupablePhasedArrayTransducer.ExtractSetup(phasedArrayProbe.Pulser);
			phasedArrayProbeSettings.Receiver=SetupablePhasedArrayTransducer.ExtractSetup(phasedArrayProbe.Receiver);
			var phasedArraySingleWedge = phasedArrayProbe.Wedge as IPhasedArraySingleWedge;
			phasedArrayProbeSettings.Wedge = phasedArraySingleWedge != null ? SetupablePhasedArrayWedge.ExtractSetup(phasedArraySingleWedge) : null;
			var phasedArrayDualWedge = phasedArrayProbe.Wedge as IPhasedArrayDualWedge;
            phasedArrayProbeSettings.DualWedge = phasedArrayDualWedge != null ? SetupablePhasedArrayDualWedge.ExtractSetup(phasedArrayDualWedge) : null;
            phasedArrayProbeSettings.IsIntegratedWedge = phasedArrayProbe.IsIntegratedWedge;
			return phasedArrayProbeSettings;
		}

		/// <summary>
		/// When both Wedge and DualWedge are set, the single wedge is used. Receiver is optional
		/// here: it is assigned only when the setup has one, and otherwise the constructor's value
		/// stays.
		/// </summary>
		public static PhasedArrayProbe CreateFromSetup(PhasedArrayProbeSetup newSetup)
		{
            ValidateSetup(newSetup);

			var phasedArrayProbe = new PhasedArrayProbe
			{
				Orientation = SetupEnumsConverter.Convert(newSetup.Orientation),
				ProbeType = SetupEnumsConverter.Convert(newSetup.ProbeType),
				Pulser = SetupablePhasedArrayTransducer.CreateFromSetup(newSetup.Pulser),
                Wedge = newSetup.Wedge == null ? SetupablePhasedArrayDualWedge.CreateFromSetup(newSetup.DualWedge) : SetupablePhasedArrayWedge.CreateFromSetup(newSetup.Wedge),
                IsIntegratedWedge = newSetup.IsIntegratedWedge,
			    
			};

            if(newSetup.Receiver!=null)
			    phasedArrayProbe.Receiver = SetupablePhasedArrayTransducer.CreateFromSetup(newSetup.Receiver);
            
		    return phasedArrayProbe;
		}

        /// <summary>
        /// Requires a setup, a pulser and at least one of the two wedge kinds. The exception
        /// carries no parameter name, so it does not say which one was missing.
        /// </summary>
        private static void ValidateSetup(PhasedArrayProbeSetup setup)
        {
            if (setup?.Pulser == null || (setup.Wedge == null && setup.DualWedge == null))
            {
                throw new ArgumentNullException();
            }
        }
    }
}
