/*
 * Compares two probe setups, either phased-array or conventional, part by part, and adds to a
 * caller-supplied set the adjustment type of each part that differs. Each public method checks the
 * probe itself, then passes its sub-setups to private overloads chosen by their static types. Each
 * level returns early when SetupAdjustment.CancelComparison returns true. Because result is a set,
 * a part flagged by several properties appears once, while a probe and several of its parts can
 * all be flagged in one call. Phased-array numbers use ComparisonTolerance; conventional numbers
 * use the default tolerance of Comparison.AreApproximatelyEqual.
 */
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.Model.Validation;

using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup {
    /// <summary>
    /// Provides methods to build a setup based on other setups
    /// </summary>
    public static class ProbeAdjustment {
        #region Constants

        /// <summary>
        /// Tolerance passed to every numeric comparison of the phased-array transducer, wedge and
        /// dual wedge.
        /// </summary>
        private const double ComparisonTolerance = 1e-14;

        #endregion

        #region Methods

        /// <summary>
        /// Provides a set of adjustments between two <see cref="PhasedArrayProbeSetup"/>
        /// </summary>
        /// <param name="setup1"><see cref="PhasedArrayProbeSetup"/></param>
        /// <param name="setup2"><see cref="PhasedArrayProbeSetup"/></param>
        /// <param name="result">set of needed adjustments</param>
        public static void GetAdjustments(PhasedArrayProbeSetup setup1, PhasedArrayProbeSetup setup2, ISet<AdjustmentType> result) {
            // When CancelComparison returns true, the method returns at once and none of the parts
            // below are compared.
            if (SetupAdjustment.CancelComparison(setup1, setup2, result, AdjustmentType.PhasedArrayProbe)) {
                return;
            }

            // Shall always be the same
            if (setup1.ProbeType != setup2.ProbeType
                // Should always be the same too (should be an hardware configuration)
                || setup1.IsIntegratedWedge != setup2.IsIntegratedWedge
                // Should always be the same too (managed somewhere else)
                || setup1.Orientation != setup2.Orientation) {
                // A probe-level difference does not stop the part comparisons below, so the probe
                // and its parts can both be flagged.
                result.Add(AdjustmentType.PhasedArrayProbe);
            }
            // Each sub-setup goes to the private overload matching its static type, and each call
            // adds at most its own adjustment type.
            GetAdjustments(setup1.Pulser, setup2.Pulser, result);
            GetAdjustments(setup1.Receiver, setup2.Receiver, result);
            GetAdjustments(setup1.Wedge, setup2.Wedge, result);
            GetAdjustments(setup1.DualWedge, setup2.DualWedge, result);
        }

        /// <summary>
        /// Provides a set of adjustments between two <see cref="ConventionalProbeSetup"/>
        /// </summary>
        /// <param name="setup1"><see cref="ConventionalProbeSetup"/></param>
        /// <param name="setup2"><see cref="ConventionalProbeSetup"/></param>
        /// <param name="result">set of needed adjustments</param>
        public static void GetAdjustments(ConventionalProbeSetup setup1, ConventionalProbeSetup setup2, ISet<AdjustmentType> result) {
            if (SetupAdjustment.CancelComparison(setup1, setup2, result, AdjustmentType.ConventionalProbe)) {
                return;
            }
            // Conventional checks use separate ifs, so every property is tested even after a
            // difference has been found. The set still keeps ConventionalProbe only once.
            if (setup1.ProbeConfigurationType != setup2.ProbeConfigurationType) {
                result.Add(AdjustmentType.ConventionalProbe);
            }
            if (setup1.IsIntegratedWedge != setup2.IsIntegratedWedge) {
                result.Add(AdjustmentType.ConventionalProbe);
            }
            // A conventional probe compares only a pulser and a wedge; there is no receiver.
            GetAdjustments(setup1.Pulser, setup2.Pulser, result);
            GetAdjustments(setup1.Wedge, setup2.Wedge, result);
        }

        private static void GetAdjustments(ConventionalTransducerSetup setup1, ConventionalTransducerSetup setup2, ISet<AdjustmentType> result) {
            if (SetupAdjustment.CancelComparison(setup1, setup2, result, AdjustmentType.ConventionalTransducer)) {
                return;
            }
            // Names and series compare with string ==, which is ordinal and case-sensitive, so "A"
            // and "a" differ; null equals only null.
            if (setup1.ModelName != setup2.ModelName) {
                result.Add(AdjustmentType.ConventionalTransducer);
            }
            if (setup1.Serie != setup2.Serie) {
                result.Add(AdjustmentType.ConventionalTransducer);
            }
            if (!Comparison.AreApproximatelyEqual(setup1.Frequency, setup2.Frequency)) {
                result.Add(AdjustmentType.ConventionalTransducer);
            }
            // Element shapes go through static object.Equals: two nulls are equal, a null and a
            // non-null differ, and otherwise the type's own Equals decides.
            if (!Equals(setup1.RectangularElement, setup2.RectangularElement)) {
                result.Add(AdjustmentType.ConventionalTransducer);
            }
            if (!Equals(setup1.RoundElement, setup2.RoundElement)) {
                result.Add(AdjustmentType.ConventionalTransducer);
            }
        }

        private static void GetAdjustments(ConventionalWedgeSetup setup1, ConventionalWedgeSetup setup2, ISet<AdjustmentType> result) {
            if (SetupAdjustment.CancelComparison(setup1, setup2, result, AdjustmentType.ConventionalWedge)) {
                return;
            }
            if (setup1.ModelName != setup2.ModelName) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
            if (setup1.Serie != setup2.Serie) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
            if (!Comparison.AreApproximatelyEqual(setup1.Angle, setup2.Angle)) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
            if (!Comparison.AreApproximatelyEqual(setup1.Delay, setup2.Delay)) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
            if (!Comparison.AreApproximatelyEqual(setup1.Length, setup2.Length)) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
            if (!Comparison.AreApproximatelyEqual(setup1.Width, setup2.Width)) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
            if (!Comparison.AreApproximatelyEqual(setup1.Height, setup2.Height)) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
            if (setup1.WaveType != setup2.WaveType) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
            if (!Comparison.AreApproximatelyEqual(setup1.Velocity, setup2.Velocity)) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
            // The offset is compared as a whole with object.Equals, not with a tolerance.
            if (!Equals(setup1.Offset, setup2.Offset)) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
            if (!Comparison.AreApproximatelyEqual(setup1.WedgeAngle, setup2.WedgeAngle)) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
            if (!Comparison.AreApproximatelyEqual(setup1.Inset, setup2.Inset)) {
                result.Add(AdjustmentType.ConventionalWedge);
            }
        }

        private static void GetAdjustments(PhasedArrayTransducerSetup setup1, PhasedArrayTransducerSetup setup2, ISet<AdjustmentType> result) {
            if (SetupAdjustment.CancelComparison(setup1, setup2, result, AdjustmentType.PhasedArrayTransducer)) {
                return;
            }
            // The short-circuit || stops at the first difference, since any difference leads to
            // the same single flag.
            if (setup1.Model != setup2.Model
                // Shall always be the same
                || setup1.Serie != setup2.Serie
                // The value will be overridden when setup2 will be applied but we need this value to reload the setup if
                // the user cancels
                || setup1.ProgrammationDate != setup2.ProgrammationDate
                || !Comparison.AreApproximatelyEqual(setup1.Frequency, setup2.Frequency, ComparisonTolerance)
                || !Equals(setup1.PrimaryAxis, setup2.PrimaryAxis)
                || !Equals(setup1.SecondaryAxis, setup2.SecondaryAxis)
                || !setup1.Elements.SequenceEqual(setup2.Elements)
                || !Comparison.AreApproximatelyEqual(setup1.Elevation, setup2.Elevation, ComparisonTolerance)
                // Should always be the same too (should be an hardware configuration)
                || setup1.Housing != setup2.Housing
                // Should always be the same too (should be an hardware configuration)
                || setup1.ProbeConfigurationType != setup2.ProbeConfigurationType) {
                result.Add(AdjustmentType.PhasedArrayTransducer);
            }
        }

        private static void GetAdjustments(PhasedArrayWedgeSetup setup1, PhasedArrayWedgeSetup setup2, ISet<AdjustmentType> result) {
            if (SetupAdjustment.CancelComparison(setup1, setup2, result, AdjustmentType.PhasedArrayWedge)) {
                return;
            }
            // Model and series compare exactly; angle, dimensions, pocket depth and velocity use
            // ComparisonTolerance, and the offset uses object.Equals.
            if (setup1.Model != setup2.Model
                // Shall always be the same
                || setup1.Serie != setup2.Serie
                || !Comparison.AreApproximatelyEqual(setup1.Angle, setup2.Angle, ComparisonTolerance)
                || !Comparison.AreApproximatelyEqual(setup1.Height, setup2.Height, ComparisonTolerance)
                || !Comparison.AreApproximatelyEqual(setup1.Length, setup2.Length, ComparisonTolerance)
                || !Comparison.AreApproximatelyEqual(setup1.Width, setup2.Width, ComparisonTolerance)
                || !Comparison.AreApproximatelyEqual(setup1.PocketDepth, setup2.PocketDepth, ComparisonTolerance)
                || !Comparison.AreApproximatelyEqual(setup1.Velocity, setup2.Velocity, ComparisonTolerance)
                || !Equals(setup1.Offset, setup2.Offset)) {
                result.Add(AdjustmentType.PhasedArrayWedge);
            }
        }

        private static void GetAdjustments(PhasedArrayDualWedgeSetup setup1, PhasedArrayDualWedgeSetup setup2, ISet<AdjustmentType> result) {
            if (SetupAdjustment.CancelComparison(setup1, setup2, result, AdjustmentType.PhasedArrayDualWedge)) {
                return;
            }
            // Damping and ConfigurationType compare with !=. The angles, dimensions, transducer
            // separation and velocity use ComparisonTolerance.
            if (setup1.Model != setup2.Model
                // Shall always be the same
                || setup1.Serie != setup2.Serie
                || setup1.Damping != setup2.Damping
                || !Comparison.AreApproximatelyEqual(setup1.Angle, setup2.Angle, ComparisonTolerance)
                || !Comparison.AreApproximatelyEqual(setup1.RoofAngle, setup2.RoofAngle, ComparisonTolerance)
                || !Comparison.AreApproximatelyEqual(setup1.SquintAngle, setup2.SquintAngle, ComparisonTolerance)
                || !Comparison.AreApproximatelyEqual(setup1.Height, setup2.Height, ComparisonTolerance)
                || !Comparison.AreApproximatelyEqual(setup1.Length, setup2.Length, ComparisonTolerance)
                || !Comparison.AreApproximatelyEqual(setup1.Width, setup2.Width, ComparisonTolerance)
                || !Comparison.AreApproximatelyEqual(setup1.TransducerSeparation, setup2.TransducerSeparation, ComparisonTolerance)
                || setup1.ConfigurationType != setup2.ConfigurationType
                || !Comparison.AreApproximatelyEqual(setup1.Velocity, setup2.Velocity, ComparisonTolerance)
                || !Equals(setup1.Offset, setup2.Offset)) {
                result.Add(AdjustmentType.PhasedArrayDualWedge);
            }
        }

        #endregion
    }
}
