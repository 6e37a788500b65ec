/*
 * Summarizes the contexts of a formation as sequence facts (minimum, maximum, step, and whether
 * the step is constant) for their IDs, refracted angles and aperture positions. Each public
 * summary projects one value from every context and passes it to the shared ExtractInformations
 * routine, which sorts the values and checks the spacing. For angles, the default step comes from
 * the spacing of the contexts' refracted angles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Extensions
{
    internal static class ContextListExtensions
    {
        public static IEnumerable<uint> ExtractIds(this IEnumerable<IContext> contexts)
        {
            return contexts.Select(context => context.ID);
        }

        public static IEnumerable<double> ExtractRefractedAngleRelativeToProbe(this IEnumerable<IContext> contexts)
        {
            return contexts.Select(context => context.BeamPositioning.RefractedAngleRelativeToProbe);
        }

        /// <summary>
        /// Yields 1 to N for N contexts; e.g. four contexts give 1, 2, 3, 4. Zero contexts give an
        /// empty sequence.
        /// </summary>
        public static IEnumerable<int> ExtractVirtualProbeAppertures(this IEnumerable<IContext> contexts)
        {
            return Enumerable.Range(1, contexts.Count());
        }

        public static SequenceInformations<uint> ExtractIdInformations(this IEnumerable<IContext> contexts)
        {
            // IDs are sorted first, so each uint difference is never negative. Duplicate IDs give
            // a zero step and end the constant-step check.
            return ExtractIds(contexts).ExtractInformations(1u, (first, second) => first - second, (first, second) => first == second);
        }

        /// <summary>
        /// Computed in decimal so that, e.g., 0.3 - 0.2 gives exactly 0.1. With one or no contexts
        /// the step defaults to 1. A compound repeats each angle once per aperture position, so
        /// the step is taken to the first context of another angle (0 when all angles are equal).
        /// </summary>
        public static double ExtractRefractedAngleStep(this IReadOnlyList<IContext> contexts)
        {
            if (contexts.Count <= 1)
            {
                return 1;
            }

            double first = contexts[0].BeamPositioning.RefractedAngle;
            // Takes the first angle that differs from the first context's angle, in list order and
            // not sorted. Angles 40, 40, 45, 45 give 5, but 45, 40 gives -5.
            double next = contexts.Select(context => context.BeamPositioning.RefractedAngle).Where(angle => angle != first).DefaultIfEmpty(first).First();
            return Convert.ToDouble(Convert.ToDecimal(next) - Convert.ToDecimal(first));
        }

        public static SequenceInformations<double> ExtractRefractedAngleRelativeToProbeInformations(this IReadOnlyList<IContext> contexts)
        {
            // The computed step is used only when a single distinct angle remains.
            return ExtractRefractedAngleRelativeToProbeInformations(contexts, ExtractRefractedAngleStep(contexts));
        }

        /// <summary>
        /// Steps are compared approximately because the angles are doubles. Each angle counts
        /// once: a compound repeats it once per aperture position.
        /// </summary>
        public static SequenceInformations<double> ExtractRefractedAngleRelativeToProbeInformations(this IEnumerable<IContext> contexts, double defaultAngleResolution)
        {
            // Distinct drops only exactly equal doubles; values that differ by rounding noise stay
            // separate.
            return ExtractRefractedAngleRelativeToProbe(contexts).Distinct().ExtractInformations(defaultAngleResolution, 
                                                                                      (first, second) => first - second, 
                                                                                      (first, second) => Comparison.AreApproximatelyEqual(first, second));
        }
        
        public static SequenceInformations<int> ExtractVirtualProbeAppertureInformations(this IEnumerable<IContext> contexts)
        {
            return contexts.ExtractVirtualProbeAppertures().ExtractInformations(1, (first, second) => first - second, (first, second) => first == second);
        }

        /// <summary>
        /// Sorts a copy of the items, takes the step between the two smallest, and scans upward
        /// until a gap differs from it. Ids 5, 1, 3 sort to 1, 3, 5 with step 2, constant. 1, 2, 4
        /// gives step 1, not constant.
        /// </summary>
        private static SequenceInformations<T> ExtractInformations<T>(this IEnumerable<T> itemsEnumerable, T defaultStep, Func<T, T, T> differenceHandler, Func<T, T, bool> comparer)
        {
            List<T> items = itemsEnumerable.ToList();

            // With no items the minimum, maximum and step are default values and the step is not
            // treated as constant.
            if (items.Count == 0) return CreateEmpty<T>();

            if (items.Count == 1) return new SequenceInformations<T> { Minimum = items[0], Maximum = items[0], Step = defaultStep, IsStepConstant = true };

            // Sorting needs T to be comparable; otherwise the sort throws.
            items.Sort();
            T previousItem = items[1];
            T step = differenceHandler(previousItem, items[0]);
            bool areStepsEqual = true;
            int index = 2;

            // The loop stops at the first unequal gap; Step keeps the first gap either way.
            while (areStepsEqual && index < items.Count)
            {
                T currentItem = items[index++];
                T currentStep = differenceHandler(currentItem, previousItem);
                areStepsEqual = comparer(currentStep, step);
                previousItem = currentItem;
            }

            return new SequenceInformations<T> { Minimum = items.First(), Maximum = items.Last(), Step = step, IsStepConstant = areStepsEqual };
        }

        private static SequenceInformations<T> CreateEmpty<T>()
        {
            return new SequenceInformations<T>
            {
                Minimum = default(T),
                Maximum = default(T),
                Step = default(T),
                IsStepConstant = false
            };
        }
    }
}
