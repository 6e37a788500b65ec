/*
 * Builds ProbeIdentifier values that pair a transducer part with a wedge part. Input is either a
 * ProbeKey or conventional or phased-array probe data. A part whose Serie and Model are both empty
 * strings stands for a missing transducer or wedge. ProbePartIdentifier is the immutable value
 * used for each part; it compares by Serie and Model only.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;

namespace Minoza.Model.Probe
{
    public static class ProbeIdentifierExtractor
    {
        public static ProbeIdentifier GetIdentifier(ProbeKey probeKey)
        {
            // A wedge key describes only a wedge, so the transducer part is left empty and the
            // key's serie and model go into the wedge part.
            if (probeKey.ProbeKeyType == ProbeKeyType.Wedge)
            {
                return new ProbeIdentifier(
                    new ProbePartIdentifier(string.Empty, string.Empty, false),
                    new ProbePartIdentifier(probeKey.Serie, probeKey.Model, probeKey.IsDualPhasedArray()),
                    probeKey.ProbeConfigurationType,
                    probeKey.UserDefinedIdentifier);
            }

            // An empty integrated-wedge serie means a transducer without a wedge. A null serie is
            // not equal to string.Empty, so it falls through to the last return, where the
            // ProbePartIdentifier constructor throws ArgumentNullException.
            if (probeKey.IntegratedWedgeSerie == string.Empty)
            {
                return new ProbeIdentifier(
                    new ProbePartIdentifier(probeKey.Serie, probeKey.Model, probeKey.IsDualPhasedArray()),
                    new ProbePartIdentifier(string.Empty, string.Empty, false),
                    probeKey.ProbeConfigurationType,
                    probeKey.UserDefinedIdentifier);
            }

            // Integrated wedge: both parts are filled, and the wedge part reuses the key's dual
            // flag.
            return new ProbeIdentifier(
                new ProbePartIdentifier(probeKey.Serie, probeKey.Model, probeKey.IsDualPhasedArray()),
                new ProbePartIdentifier(probeKey.IntegratedWedgeSerie, probeKey.IntegratedWedgeModel, probeKey.IsDualPhasedArray()),
                probeKey.ProbeConfigurationType,
                probeKey.UserDefinedIdentifier);
        }

        /// <summary>
        /// Conventional probes always give SingleElement and a non-dual transducer part. The wedge
        /// part is filled only when the wedge is integrated.
        /// </summary>
        public static ProbeIdentifier GetTransducerIdentifier(IConventionalProbe probeData)
        {
            if (!probeData.IsIntegratedWedge)
            {
                return new ProbeIdentifier(
                    new ProbePartIdentifier(probeData.Pulser.Serie, probeData.Pulser.Model, false),
                    new ProbePartIdentifier(string.Empty, string.Empty, false),
                    ProbeConfigurationType.SingleElement,
                    probeData.Pulser.UserDefinedIdentifier);
            }

            return new ProbeIdentifier(
                new ProbePartIdentifier(probeData.Pulser.Serie, probeData.Pulser.Model, false),
                new ProbePartIdentifier(probeData.Wedge.Serie, probeData.Wedge.Model, false),
                ProbeConfigurationType.SingleElement,
                probeData.Pulser.UserDefinedIdentifier);
        }

        /// <summary>
        /// Uses the wedge's own UserDefinedIdentifier, not the pulser's.
        /// </summary>
        public static ProbeIdentifier GetWedgeIdentifier(IConventionalProbe probeData)
        {
            return new ProbeIdentifier(
                new ProbePartIdentifier(string.Empty, string.Empty, false),
                new ProbePartIdentifier(probeData.Wedge.Serie, probeData.Wedge.Model, false),
                ProbeConfigurationType.SingleElement,
                probeData.Wedge.UserDefinedIdentifier);
        }

        /// <summary>
        /// Dual is taken from ProbeType being Dual, not from the configuration type.
        /// </summary>
        public static ProbeIdentifier GetTransducerIdentifier(IPhasedArrayProbe probeData)
        {
            if (!probeData.IsIntegratedWedge)
            {
                // Only this branch maps a null pulser UserDefinedIdentifier to an empty string;
                // the integrated branch passes it through unchanged.
                return new ProbeIdentifier(
                    new ProbePartIdentifier(
                        probeData.Pulser.Serie,
                        probeData.Pulser.Model,
                        probeData.ProbeType == ProbeType.Dual),
                    new ProbePartIdentifier(string.Empty, string.Empty, false),
                    probeData.ProbeConfigurationType,
                    probeData.Pulser.UserDefinedIdentifier ?? string.Empty);
            }

            ProbePartIdentifier wedgeIdentifer = new ProbePartIdentifier
                (probeData.Wedge.Serie,
                probeData.Wedge.Model,
                false);
            return new ProbeIdentifier(new ProbePartIdentifier(
                    probeData.Pulser.Serie,
                    probeData.Pulser.Model,
                    probeData.ProbeType == ProbeType.Dual),
                wedgeIdentifer,
                probeData.ProbeConfigurationType,
                probeData.Pulser.UserDefinedIdentifier);
        }

        public static ProbeIdentifier GetWedgeIdentifier(IPhasedArrayProbe probeData)
        {
            string wedgeSerie = probeData.Wedge.Serie;
            string wedgeModel = probeData.Wedge.Model;
            string userDefinedIdentifier = probeData.Wedge.UserDefinedIdentifier;

            bool isWedgeDualLinearArray = false;
            // Stays the enum's default (zero) value unless the wedge is a dual wedge.
            ProbeConfigurationType wedgeConfigurationType = default(ProbeConfigurationType);
            // A wedge that is an IPhasedArrayDualWedge marks the part as dual and supplies its own
            // configuration type.
            if (probeData.Wedge is IPhasedArrayDualWedge dualWedge)
            {
                isWedgeDualLinearArray = true;
                wedgeConfigurationType = dualWedge.ConfigurationType;
            }

            return new ProbeIdentifier(
                new ProbePartIdentifier(string.Empty, string.Empty, false),
                new ProbePartIdentifier(wedgeSerie, wedgeModel, isWedgeDualLinearArray),
                wedgeConfigurationType,
                userDefinedIdentifier);
        }
    }

    public readonly struct ProbePartIdentifier
    {
        public string DebugName { get; }
        public string Serie { get; }

        public string Model { get; }

        public bool IsDual { get; }

        /// <summary>
        /// The compiler fills the caller parameters at each call site. For example, a call from
        /// GetWedgeIdentifier with no debugName yields "GetWedgeIdentifier (path:line)".
        /// </summary>
        public ProbePartIdentifier(
            string serie,
            string model,
            bool isDual,
            string debugName = ""
            , [CallerMemberName] string callerMemberName = ""
            , [CallerFilePath] string callerFilePath = ""
            , [CallerLineNumber] int callerLineNumber = 0)
        {
            // Empty strings are accepted and mean an absent part; only null is rejected.
            Serie = serie ?? throw new ArgumentNullException(nameof(serie));
            Model = model ?? throw new ArgumentNullException(nameof(model));
            IsDual = isDual;
            DebugName = !string.IsNullOrWhiteSpace(debugName) ? debugName
                : $"{callerMemberName} ({callerFilePath}:{callerLineNumber})";
        }

        public override string ToString()
        {
            // Serie "A" and Model "B" give "A;B"; IsDual and DebugName are not shown.
            return Serie + ";" + Model;
        }

        public static bool operator ==(ProbePartIdentifier c1, ProbePartIdentifier c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(ProbePartIdentifier c1, ProbePartIdentifier c2)
        {
            return !c1.Equals(c2);
        }

        /// <summary>
        /// IsDual and DebugName are ignored, so two parts that differ only in the dual flag are
        /// equal. This matches GetHashCode, which hashes only the same two fields.
        /// </summary>
        public bool Equals(ProbePartIdentifier other)
        {
            return Serie == other.Serie && Model == other.Model;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            return obj is ProbePartIdentifier other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiply by 397 wrap instead of throwing. The null checks
                // cover default(ProbePartIdentifier), whose Serie and Model are null because it
                // skips the constructor.
                return ((Serie != null ? Serie.GetHashCode() : 0) * 397) ^ (Model != null ? Model.GetHashCode() : 0);
            }
        }
    }
}
