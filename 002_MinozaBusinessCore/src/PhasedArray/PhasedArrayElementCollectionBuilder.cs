/*
 * Builds the element numbering map of a phased-array transducer, creating one PhasedArrayElement
 * for each pair of primary and secondary indices. Numbers start at FirstElementNumber, which is
 * 1-based here and stored 0-based in the elements. The wiring axis decides which axis numbers
 * advance along first, and each axis's wiring direction can reverse its index. Changes to
 * FirstElementNumber or WiringAxis raise Changed. InitializeFromElements reads these settings back
 * from existing elements, and the static checks require unique numbers and unique index pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Extensions;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{

    using System.Collections.Generic;
    using System.Linq;
    using Model.Probe;

    internal sealed class PhasedArrayElementCollectionBuilder : IPhasedArrayElementCollectionBuilder
    {
        #region Fields

        private const int MinimumFirstElementNumber = 1;

        private readonly ChoiceValue<WiringAxis> _wiringAxis;
        private int _firstElementNumber;
        private DualLinearElementPattern _dualLinearElementPattern;
        #endregion

        #region Properties

        public event ProbeChanged Changed;

        public IChoiceValue<WiringAxis> WiringAxis => this._wiringAxis;

        /// <summary>
        /// Values below 1 throw ArgumentOutOfRangeException, and an unchanged value raises no
        /// event. Any other value raises Changed(true).
        /// </summary>
        public int FirstElementNumber
        {
            get { return _firstElementNumber; }
            set
            {
                if (value < MinimumFirstElementNumber)
                    throw new ArgumentOutOfRangeException(nameof(FirstElementNumber),
                        $"First element number is 1-based and should be greater than or equal to {MinimumFirstElementNumber}.");
                if (_firstElementNumber == value) return;
                _firstElementNumber = value;
                RaiseChanged();
            }
        }

        #endregion

        #region Constructor
        public PhasedArrayElementCollectionBuilder()
        {
            // Assigned to the field directly, so construction raises no Changed event.
            _firstElementNumber = MinimumFirstElementNumber;

            // Offers every WiringAxis enum value, starts on Primary, and routes changes to
            // OnWiringAxisChanged.
            this._wiringAxis = new ChoiceValueBuilder<WiringAxis>()
                .SetAvailableItemsLocal(Enum.GetValues(typeof(WiringAxis)).OfType<WiringAxis>())
                .SetValue(Model.Probe.WiringAxis.Primary)
                .SetCallback(this.OnWiringAxisChanged)
                .BuildResult($"{nameof(this.WiringAxis)}");

        }
        #endregion

        #region Methods

        public List<PhasedArrayElement> BuildResult(IPhasedArrayAxisLayout primaryAxis, IPhasedArrayAxisLayout secondaryAxis)
        {
            List<PhasedArrayElement> result = new List<PhasedArrayElement>();
            // Without both axes, the result is a single element numbered 0 at indices (0, 0).
            if (primaryAxis == null || secondaryAxis == null)
            {
                PhasedArrayElement element = new PhasedArrayElement(true, 0, 0, 0);
                result.Add(element);
            }
            else
            {
                WiringAxis firstWiringAxis = _wiringAxis.Value;
                // Converts to 0-based numbering, so a FirstElementNumber of 1 becomes 0.
                int firstElementNumber = this.FirstElementNumber - MinimumFirstElementNumber;
                // The Odd pattern doubles the numbering stride, but only in the primary-wiring
                // branch.
                int doubleStaggerMultiplicator = (this._dualLinearElementPattern == DualLinearElementPattern.Odd) ? 2 : 1;
                for (int primaryIndex = 0; primaryIndex < primaryAxis.ElementQuantity; primaryIndex++)
                {
                    for (int secondaryIndex = 0; secondaryIndex < secondaryAxis.ElementQuantity; secondaryIndex++)
                    {
                        // A reversed axis maps index i to quantity - i - 1. For example, with 16
                        // elements, i = 0 becomes 15.
                        int actualPrimaryIndex = primaryAxis.WiringDirection == WiringDirection.Normal ? primaryIndex : primaryAxis.ElementQuantity - primaryIndex - 1;
                        int actualSecondaryIndex = secondaryAxis.WiringDirection == WiringDirection.Normal ? secondaryIndex : secondaryAxis.ElementQuantity - secondaryIndex - 1;

                        // Numbers use the unreversed loop indices, while the element stores the
                        // reversed ones. With 16 primary and 2 secondary elements and a base of 0,
                        // primary wiring gives (p=3, s=1) the number 1*16 + 3 = 19, or 1*16*2 +
                        // 3*2 = 38 with the Odd pattern. Secondary wiring gives 3*2 + 1 = 7.
                        int elementNumber = firstWiringAxis == Model.Probe.WiringAxis.Primary
                            ? (secondaryIndex * primaryAxis.ElementQuantity * doubleStaggerMultiplicator) + (primaryIndex * doubleStaggerMultiplicator) + firstElementNumber
                            : (primaryIndex * secondaryAxis.ElementQuantity) + secondaryIndex + firstElementNumber;
                        PhasedArrayElement element = new PhasedArrayElement(true, elementNumber, actualPrimaryIndex, actualSecondaryIndex);
                        result.Add(element);
                    }
                }

                // Sorting makes the list order follow the element numbers, not the loop order.
                result = result.OrderBy(e => e.Number).ToList();
            }

            // Throws ArgumentException if two elements share a number or a pair of indices.
            ValidateMapping(result);

            return result;
        }

        public void InitializeFromElements(IReadOnlyList<IPhasedArrayElement> elements, DualLinearElementPattern dualLinearElementPattern)
        {
            WiringAxis wiringAxis = ElementsUtils.GetWiringAxis(elements);
            // SetValue can fire OnWiringAxisChanged and thereby raise Changed.
            this._wiringAxis.SetValue(wiringAxis);

            this._dualLinearElementPattern = dualLinearElementPattern;

            // Adds 1 to the smallest number among the non-null elements, so a minimum of 0 gives
            // 1. With no non-null elements, Enumerable.Min throws InvalidOperationException.
            this.FirstElementNumber = elements.Where(e => e != null).Min(e => e.Number) + 1; // Elements numbers are 0-based in model
        }

        public void Reset()
        {
            // Written to the field directly, so resetting the first number raises no event, unlike
            // the wiring axis reset through SetValue.
            this._firstElementNumber = MinimumFirstElementNumber;
            this._wiringAxis.SetValue(Model.Probe.WiringAxis.Primary);
        }

        #endregion

        #region Helpers

        private void OnWiringAxisChanged(WiringAxis wiringAxis, WiringAxis previousWiringAxis)
        {
            this.RaiseChanged();
        }

        /// <summary>
        /// All callers here use the default, so every notification reports a shape change.
        /// </summary>
        private void RaiseChanged(bool shapeChanged = true)
        {
            Changed?.Invoke(shapeChanged);
        }

        #endregion Helpers

        #region Static members

        /// <summary>
        ///     <para>IsValid element collection for 1 primary and secondary axis.</para>
        /// </summary>
        /// <param name="elements">Elements to validate.</param>
        /// <param name="expectedQuantity">Expected element quantity.</param>
        public static bool IsValid(IReadOnlyList<IPhasedArrayElement> elements, int expectedQuantity)
        {
            // Null input or a count other than expectedQuantity fails at once. Otherwise every
            // element must be non-null and valid, with unique numbers and unique index pairs.
            bool result = false;
            if ((elements != null) && (elements.Count == expectedQuantity))
            {
                if (elements.All(e => e != null && e.IsValid()) &&
                    AreElementNumbersUnique(elements) &&
                    AreElementIndicesUnique(elements))
                {
                    result = true;
                }
            }

            return result;
        }

        private static bool AreElementNumbersUnique(IEnumerable<IPhasedArrayElement> elements)
        {
            HashSet<int> uniqueNumber = new HashSet<int>();
            // HashSet.Add returns false for a repeat, and All stops at the first false. For
            // example, numbers 0, 1, 1 fail on the third element.
            return elements.All(element => uniqueNumber.Add(element.Number));
        }

        private static bool AreElementIndicesUnique(IEnumerable<IPhasedArrayElement> elements)
        {
            HashSet<Tuple<int, int>> uniqueIndexPair = new HashSet<Tuple<int, int>>();
            // Tuple compares by value, so two elements at (2, 0) collide.
            return elements.All(element => uniqueIndexPair.Add(new Tuple<int, int>(element.PrimaryIndex, element.SecondaryIndex)));
        }

        private static void ValidateMapping(IReadOnlyList<IPhasedArrayElement> elements)
        {
            // Unlike IsValid, this throws instead of returning false, and the numbers are checked
            // before the index pairs.
            if (!AreElementNumbersUnique(elements))
            {
                throw new ArgumentException("Received elements collection contains conflicting element number.");
            }
            if (!AreElementIndicesUnique(elements))
            {
                throw new ArgumentException("Received elements collection contains conflicting indexes.");
            }
        }
        #endregion
    }
}
