/*
 * Turns business-layer probe objects into database records. A conventional probe is copied whole.
 * The two wedge overloads build wedge-only records with the pulser cleared and the wedge taken by
 * an as-cast, which yields null when the business wedge is not the expected database type.
 */
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;

namespace Minoza.Model.Probe
{
    public static class BusinessDatabaseProbeConverter
    {
        /// <summary>
        /// Copies the probe through ConventionalProbe's constructor, then drops the wedge unless it
        /// is integrated, so only an integrated wedge stays in the record.
        /// </summary>
        public static ConventionalProbe ConvertBusinessProbeToDatabaseProbe(IConventionalProbe businessProbe)
        {
            var databaseProbe = new ConventionalProbe(businessProbe);

            if (!businessProbe.IsIntegratedWedge)
            {
                databaseProbe.Wedge = null;
            }

            return databaseProbe;
        }

        /// <summary>
        /// Builds a non-integrated record carrying only the orientation and the wedge, with pulser
        /// and receiver null. The type becomes Immersion3 only when the business probe is
        /// Immersion3; every other business type is stored as Contact.
        /// </summary>
        public static PhasedArrayProbe ConvertBusinessWedgeToDatabaseWedge(IPhasedArrayProbe businessProbe)
        {
            var databaseProbe = new PhasedArrayProbe
                                    {
                                        ProbeType = ProbeType.Contact,
                                        IsIntegratedWedge = false,
                                        Orientation = businessProbe.Orientation,
                                        Pulser = null,
                                        Receiver = null,
                                        Wedge = businessProbe.Wedge as PhasedArrayWedgeBase
                                    };

            if (businessProbe.ProbeType == Minoza.BusinessCore.PhasedArray.ProbeType.Immersion3)
            {
                databaseProbe.ProbeType = Minoza.BusinessCore.PhasedArray.ProbeType.Immersion3;
            }

            return databaseProbe;
        }

        /// <summary>
        /// Conventional wedge-only record, single element as a stored wedge reads back, with the
        /// pulser cleared.
        /// </summary>
        public static ConventionalProbe ConvertBusinessWedgeToDatabaseWedge(IConventionalProbe businessProbe)
        {
            // Split wedge with single element
            var databaseProbe = new ConventionalProbe
            {
                ProbeConfigurationType = ProbeConfigurationType.SingleElement,
                IsIntegratedWedge = false,
                Pulser = null,
                Wedge = businessProbe.Wedge as ConventionalWedge
            };
            return databaseProbe;
        }
    }
}
