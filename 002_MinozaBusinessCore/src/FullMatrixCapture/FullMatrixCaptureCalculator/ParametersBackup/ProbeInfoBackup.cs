/*
 * Snapshots a probe's element elevation, width, frequency, skew angle, per-axis element counts and
 * spacing, and its full element list, and gives the snapshot value equality. Equals checks the
 * eight scalar fields through AreAttributesEqual. Only if they all match does it compare the
 * element list through AreChildrenEqual. GetHashCode adds the scalar hashes to an
 * order-independent sum of element hashes, so equal probes always hash alike.
 */
using System.Linq;
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{
    internal readonly struct ProbeInfoBackup
    {

        public double ElementElevation { get; }
        public byte ElementQuantityOnPrimaryAxis { get; }
        public byte ElementQuantityOnSecondaryAxis { get; }
        public ElementPositionBackup[] Elements { get; }
        public double ElementWidth { get; }
        public double Frequency { get; }
        public double ProbeSkewAngle { get; }
        public double SpacingOnPrimaryAxis { get; }

        public double SpacingOnSecondaryAxis { get; }

        public ProbeInfoBackup(DelayCalculatorCLI.ProbeInformation probeInfo)
        {
            ElementElevation = probeInfo.ElementElevation;
            ElementQuantityOnPrimaryAxis = probeInfo.ElementQuantityOnPrimaryAxis;
            ElementQuantityOnSecondaryAxis = probeInfo.ElementQuantityOnSecondaryAxis;
            ElementWidth = probeInfo.ElementWidth;
            Frequency = probeInfo.Frequency;
            ProbeSkewAngle = probeInfo.ProbeSkewAngle;
            SpacingOnPrimaryAxis = probeInfo.SpacingOnPrimaryAxis;
            SpacingOnSecondaryAxis = probeInfo.SpacingOnSecondaryAxis;
            // Each element is converted to a backup and collected into a new array owned by this
            // snapshot.
            Elements = probeInfo.Elements.Select(x => new ElementPositionBackup(x)).ToArray();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ProbeInfoBackup otherObj))
            {
                return false;
            }

            // The && operator short-circuits. When only Frequency differs, for example,
            // AreAttributesEqual returns false and the element arrays are never walked.
            return AreAttributesEqual(otherObj) && AreChildrenEqual(otherObj);
        }

        /// <summary>
        /// Every nested check must pass to reach return true. double.Equals is used, so two NaN
        /// values count as equal, which the == operator would not do.
        /// </summary>
        private bool AreAttributesEqual(ProbeInfoBackup otherObj)
        {
            if (ElementElevation.Equals(otherObj.ElementElevation))
            {
                if (ElementQuantityOnPrimaryAxis.Equals(otherObj.ElementQuantityOnPrimaryAxis))
                {
                    if (ElementQuantityOnSecondaryAxis.Equals(otherObj.ElementQuantityOnSecondaryAxis))
                    {
                        if (ElementWidth.Equals(otherObj.ElementWidth))
                        {
                            if (Frequency.Equals(otherObj.Frequency))
                            {
                                if (ProbeSkewAngle.Equals(otherObj.ProbeSkewAngle))
                                {
                                    if (SpacingOnPrimaryAxis.Equals(otherObj.SpacingOnPrimaryAxis))
                                    {
                                        if (SpacingOnSecondaryAxis.Equals(otherObj.SpacingOnSecondaryAxis))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        private bool AreChildrenEqual(ProbeInfoBackup otherObj)
        {
            // Different element counts end the comparison before any indexing, so the loop never
            // reads past the shorter array.
            if (Elements.Length != otherObj.Elements.Length)
            {
                return false;
            }

            // Elements are compared in stored order, each by default struct equality of its number
            // and indices. The same elements listed in another order make the probes unequal.
            for (int i = 0; i < Elements.Length; i++)
            {
                if (!Elements[i].Equals(otherObj.Elements[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Scalar field hashes are added directly. The element part uses unchecked, so its
            // running sum wraps on overflow instead of throwing.
            return ElementElevation.GetHashCode() +
                   ElementQuantityOnPrimaryAxis.GetHashCode() +
                   ElementQuantityOnSecondaryAxis.GetHashCode() +
                   ElementWidth.GetHashCode() +
                   Frequency.GetHashCode() +
                   ProbeSkewAngle.GetHashCode() +
                   SpacingOnPrimaryAxis.GetHashCode() +
                   SpacingOnSecondaryAxis.GetHashCode() +
                   Elements.Aggregate(0, (sum, x) => unchecked(sum + x.GetHashCode()));
        }
    }
}
