/*
 * Turns probe and wedge business objects, or a ProbeIdentifier, into a ProbeKey built from a key
 * type, a first series/model pair, a user-defined identifier, a second series/model pair and a
 * configuration type. Probe keys take the first pair from the pulser and carry the wedge's pair
 * only for an integrated wedge. Wedge keys put the wedge in the first pair and leave the second
 * empty. The object-based wedge overloads fix the configuration type, while the identifier
 * converters copy it from the identifier.
 */
using System;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;

namespace Minoza.Model.Probe
{
    public static class ProbeKeyExtractor
    {
        /// <summary>Creates the probe key.</summary>
        /// <param name="probe">The probe.</param>
        /// <returns>The Probe key.</returns>
        internal static ProbeKey CreateProbeKey(IConventionalProbe probe)
        {
            // The wedge's series and model enter the key only for an integrated wedge, which must
            // then be non-null; otherwise both are empty strings. Despite their names, these
            // locals hold wedge values.
            string transducerSerie = probe.IsIntegratedWedge ? probe.Wedge.Serie : string.Empty;
            string transducerModel = probe.IsIntegratedWedge ? probe.Wedge.Model : string.Empty;

            return new ProbeKey(
                ProbeKeyType.Probe,
                probe.Pulser.Serie,
                probe.Pulser.Model,
                probe.Pulser.UserDefinedIdentifier,
                transducerSerie,
                transducerModel,
                probe.ProbeConfigurationType);
        }

        /// <summary>Creates the probe key.</summary>
        /// <param name="wedge">The conventional wedge.</param>
        /// <returns>The Wedge key.</returns>
        internal static ProbeKey CreateProbeKey(IConventionalWedge wedge)
        {
            // A conventional wedge key always carries SingleElement as its configuration type.
            return new ProbeKey(
                ProbeKeyType.Wedge,
                wedge.Serie,
                wedge.Model,
                wedge.UserDefinedIdentifier,
                string.Empty,
                string.Empty,
                ProbeConfigurationType.SingleElement);
        }

        /// <summary>Creates the probe key.</summary>
        /// <param name="probe">The probe.</param>
        /// <returns>Probe key.</returns>
        internal static ProbeKey CreateProbeKey(IPhasedArrayProbe probe)
        {
            string wedgeSerie = string.Empty;
            string wedgeModel = string.Empty;

            // This follows the same rule as the conventional probe overload: the wedge pair is
            // filled only for an integrated wedge.
            if (probe.IsIntegratedWedge)
            {
                wedgeSerie = probe.Wedge.Serie;
                wedgeModel = probe.Wedge.Model;
            }

            return new ProbeKey(
                ProbeKeyType.Probe,
                probe.Pulser.Serie,
                probe.Pulser.Model,
                probe.Pulser.UserDefinedIdentifier,
                wedgeSerie,
                wedgeModel,
                probe.ProbeConfigurationType);
        }

        /// <summary>Creates the probe key.</summary>
        /// <param name="wedge">The phased array wedge.</param>
        /// <returns>Wedge key.</returns>
        internal static ProbeKey CreateProbeKey(IPhasedArrayWedge wedge)
        {
            // A single phased-array wedge key always carries SingleLinearArray as its
            // configuration type.
            return new ProbeKey(
                ProbeKeyType.Wedge,
                wedge.Serie,
                wedge.Model,
                wedge.UserDefinedIdentifier,
                string.Empty,
                string.Empty,
                ProbeConfigurationType.SingleLinearArray);
        }

        /// <summary>Creates the probe key.</summary>
        /// <param name="dualWedge">The dual wedge.</param>
        /// <returns>DualWedge key.</returns>
        internal static ProbeKey CreateProbeKey(IPhasedArrayDualWedge dualWedge)
        {
            // Only DualLinearArray is kept; any other configuration becomes DualLinearCorrosion.
            // For example, a dual wedge reporting SingleLinearArray still yields a
            // DualLinearCorrosion key.
            bool isHorizontal = dualWedge.ConfigurationType == ProbeConfigurationType.DualLinearArray;

            return new ProbeKey(
                ProbeKeyType.Wedge,
                dualWedge.Serie,
                dualWedge.Model,
                dualWedge.UserDefinedIdentifier,
                string.Empty,
                string.Empty,
                isHorizontal ? ProbeConfigurationType.DualLinearArray : ProbeConfigurationType.DualLinearCorrosion);
        }

        /// <summary> Converts the ProbeIdentifier to a Conventional ProbeKey </summary>
        /// <param name="identifier">The probe identifier.</param>
        /// <returns>The Conventional Probe key.</returns>
        public static ProbeKey ConventionalProbeIdentifierToProbeKey(ProbeIdentifier identifier)
        {
            // A non-empty transducer model marks a full probe, whose key holds the transducer pair
            // first and the wedge pair second. Otherwise the wedge fills the first pair and the
            // second pair is empty, as in the object-based wedge keys.
            if (IsProbe(identifier))
            {
                return new ProbeKey(
                    ProbeKeyType.Probe,
                    identifier.TransducerIdentifier.Serie,
                    identifier.TransducerIdentifier.Model,
                    identifier.UserDefinedIdentifier,
                    identifier.WedgeIdentifier.Serie,
                    identifier.WedgeIdentifier.Model,
                    identifier.ProbeConfigurationType);
            }

            return new ProbeKey(
                ProbeKeyType.Wedge,
                identifier.WedgeIdentifier.Serie,
                identifier.WedgeIdentifier.Model,
                identifier.UserDefinedIdentifier,
                string.Empty,
                string.Empty,
                identifier.ProbeConfigurationType);
        }

        /// <summary> Converts the ProbeIdentifier to a PhasedArray ProbeKey </summary>
        /// <param name="identifier">The probe identifier.</param>
        /// <returns>The PhasedArray Probe key.</returns>
        public static ProbeKey PhasedArrayProbeIdentifierToProbeKey(ProbeIdentifier identifier)
        {
            // The mapping matches ConventionalProbeIdentifierToProbeKey; in both branches the
            // configuration type comes from the identifier rather than being fixed per kind.
            if (IsProbe(identifier))
            {
                return new ProbeKey(
                    ProbeKeyType.Probe,
                    identifier.TransducerIdentifier.Serie,
                    identifier.TransducerIdentifier.Model,
                    identifier.UserDefinedIdentifier,
                    identifier.WedgeIdentifier.Serie,
                    identifier.WedgeIdentifier.Model,
                    identifier.ProbeConfigurationType);
            }

            return new ProbeKey(
                ProbeKeyType.Wedge,
                identifier.WedgeIdentifier.Serie,
                identifier.WedgeIdentifier.Model,
                identifier.UserDefinedIdentifier,
                string.Empty,
                string.Empty,
                identifier.ProbeConfigurationType);
        }

        private static bool IsProbe(ProbeIdentifier identifier)
        {
            // The test compares only with string.Empty, so a null Model also counts as a probe.
            // TransducerIdentifier itself must be non-null.
            return identifier.TransducerIdentifier.Model != string.Empty;
        }
    }
}
