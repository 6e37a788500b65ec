/*
 * Keeps the application's current unit system and, for each measurement category, the chosen unit
 * as observable choice properties, created once in a lazily built single instance. Changing
 * CurrentUnitSystem runs ChangeUnitSystem, which looks up each category's unit for the new system
 * in the static maps and pushes it into that category's property. Every category property is
 * seeded with its Metric unit and offers the units of both systems as its choices, except time,
 * which is fixed to seconds. CurrentUnitTypes groups the category properties by UnitCategory for
 * callers that choose the unit by category.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.Model.Display;

namespace Minoza.Model.Tool
{
    /// <summary>
    ///     Singleton to centralize unit handling. Provides property(s) for current unit system and per-category unit types.
    /// </summary>
    internal sealed class Units : IUnits
    {
        /// <summary>
        /// Filled on the first read of Instance and returned unchanged after that, so every caller
        /// shares the same properties.
        /// </summary>
        private static Units _instance;

        /// <summary>
        /// Backing store read and written through the delegates given to the unit-system choice
        /// value; it holds the enum's zero value until a system is chosen.
        /// </summary>
        private UnitSystem _currentUnitSystem;

        public static Units Instance => _instance ?? (_instance = new Units());

        public ChoiceProperty<UnitSystem> CurrentUnitSystem { get; }
        /// <summary>
        /// Built at the end of the constructor from the same property objects exposed below, so a
        /// change made through either path is seen by both.
        /// </summary>
        private readonly Dictionary<UnitCategory, ChoiceProperty<UnitType>> _currentUnitTypes;

        public IReadOnlyDictionary<UnitCategory, ChoiceProperty<UnitType>> CurrentUnitTypes => _currentUnitTypes;

        public ChoiceProperty<UnitType> TimeUnitType { get; }

        public ChoiceProperty<UnitType> DistanceUnitType { get; }
        public ChoiceProperty<UnitType> VelocityUnitType { get; }
        public ChoiceProperty<UnitType> ScanSpeedUnitType { get; }
        public ChoiceProperty<UnitType> StepPerDistanceUnitType { get; }
        public ChoiceProperty<UnitType> AttenuationPerDistanceUnitType { get; }

        /// <summary>
        /// Interface callers get read-only views of the same properties, so they can observe the
        /// units but not change them.
        /// </summary>
        IReadOnlyChoiceProperty<UnitType> IUnits.DistanceUnitType => DistanceUnitType;
        IReadOnlyChoiceProperty<UnitSystem> IUnits.CurrentUnitSystem => CurrentUnitSystem;

        private Units()
        {
            // The getter and setter delegates make this choice value read from _currentUnitSystem
            // and route every assignment through ChangeUnitSystem; the choices are all members of
            // UnitSystem.
            var unitSystemValue = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<UnitSystem>()
                                                  .SetValue(() => _currentUnitSystem, ChangeUnitSystem)
                                                  .SetAvailableItemsLocal(System.Enum.GetValues(typeof(UnitSystem)).Cast<UnitSystem>())
                                                  .BuildResult();

            CurrentUnitSystem = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<UnitSystem>()
                                                   .SetSourceValue(unitSystemValue)
                                                   .BuildResult();

            // Time has a single choice, Second, and ChangeUnitSystem never changes it, so it stays
            // in seconds under every unit system.
            var timeUnitTypeValue = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<UnitType>()
                                                    .SetValue(UnitType.Second)
                                                    .SetAvailableItemsLocal(new[] { UnitType.Second })
                                                    .BuildResult();
            TimeUnitType = new ChoicePropertyBuilder<UnitType>().SetSourceValue(timeUnitTypeValue)
                                                                .BuildResult();

            // Seeded with the Metric entry, Millimeter, while the choices are both map values,
            // Millimeter and Inch; the other categories below follow the same pattern.
            var distanceUnitTypeValue =
                 new ChoiceValueBuilder<UnitType>().SetValue(DistanceUnitTypes[UnitSystem.Metric])
                                                   .SetAvailableItemsLocal(DistanceUnitTypes.Values)
                                                   .BuildResult();

            DistanceUnitType = new ChoicePropertyBuilder<UnitType>().SetSourceValue(distanceUnitTypeValue)
                                                                    .BuildResult();

            var velocityUnitTypeValue =
                 new ChoiceValueBuilder<UnitType>().SetValue(VelocityUnitTypes[UnitSystem.Metric])
                                                   .SetAvailableItemsLocal(VelocityUnitTypes.Values)
                                                   .BuildResult();
            VelocityUnitType = new ChoicePropertyBuilder<UnitType>().SetSourceValue(velocityUnitTypeValue)
                                                                    .BuildResult();

            var scanSpeedUnitTypeValue =
                 new ChoiceValueBuilder<UnitType>().SetValue(ScanSpeedUnitTypes[UnitSystem.Metric])
                                                   .SetAvailableItemsLocal(ScanSpeedUnitTypes.Values)
                                                   .BuildResult();
            ScanSpeedUnitType = new ChoicePropertyBuilder<UnitType>().SetSourceValue(scanSpeedUnitTypeValue)
                                                                     .BuildResult();

            var stepPerDistanceUnitTypeValue =
                 new ChoiceValueBuilder<UnitType>().SetValue(StepPerDistanceUnitTypes[UnitSystem.Metric])
                                                   .SetAvailableItemsLocal(StepPerDistanceUnitTypes.Values)
                                                   .BuildResult();

            StepPerDistanceUnitType = new ChoicePropertyBuilder<UnitType>().SetSourceValue(stepPerDistanceUnitTypeValue)
                                                                           .BuildResult();

            var attenuationPerDistanceUnitTypeValue =
                 new ChoiceValueBuilder<UnitType>().SetValue(AttenuationPerDistanceUnitTypes[UnitSystem.Metric])
                                                   .SetAvailableItemsLocal(AttenuationPerDistanceUnitTypes.Values)
                                                   .BuildResult();

            AttenuationPerDistanceUnitType = new ChoicePropertyBuilder<UnitType>().SetSourceValue(attenuationPerDistanceUnitTypeValue)
                                                                                  .BuildResult();

            // Only the listed categories have an entry; reading any other category through the
            // dictionary indexer throws KeyNotFoundException.
            _currentUnitTypes = new Dictionary<UnitCategory, ChoiceProperty<UnitType>>
                                {
                                    [UnitCategory.Time] = TimeUnitType,
                                    [UnitCategory.Length] = DistanceUnitType,
                                    [UnitCategory.Velocity] = VelocityUnitType,
                                    [UnitCategory.StepPerLength] = StepPerDistanceUnitType,
                                    [UnitCategory.AttenuationOverDistance] = AttenuationPerDistanceUnitType
                                };
        }

        /// <summary>
        /// Stores the new system first, then sets each category from its map, for example Imperial
        /// gives Inch, InchPerMicrosecond, InchPerSecond, StepPerInch and DecibelPerInch. Each
        /// assignment can raise that property's change notification. A system with no map entry
        /// throws at the first lookup, after _currentUnitSystem has already been changed.
        /// </summary>
        private void ChangeUnitSystem(UnitSystem unitSystem)
        {
            _currentUnitSystem = unitSystem;
            DistanceUnitType.Value = DistanceUnitTypes[unitSystem];
            VelocityUnitType.Value = VelocityUnitTypes[unitSystem];
            ScanSpeedUnitType.Value = ScanSpeedUnitTypes[unitSystem];
            StepPerDistanceUnitType.Value = StepPerDistanceUnitTypes[unitSystem];
            AttenuationPerDistanceUnitType.Value = AttenuationPerDistanceUnitTypes[unitSystem];
        }

        /// <summary>
        ///     Gets the distance unit type corresponding to the specified <see cref="UnitSystem" />.
        /// </summary>
        /// <param name="unitSystem">The unit system from which the corresponding distance unit type will be returned.</param>
        /// <returns>The distance unit type corresponding to the specified <see cref="UnitSystem" />.</returns>
        public static UnitType GetDistanceUnitType(UnitSystem unitSystem)
        {
            // Reads the same map used by ChangeUnitSystem, so Metric gives Millimeter and Imperial
            // gives Inch; other values throw KeyNotFoundException.
            return DistanceUnitTypes[unitSystem];
        }

        /// <summary>
        /// Static fields are initialized before the private constructor can run, so the constructor
        /// can index these maps even though they are declared after it. Each map holds one unit for
        /// Metric and one for Imperial.
        /// </summary>
        private static readonly Dictionary<UnitSystem, UnitType> DistanceUnitTypes =
            new Dictionary<UnitSystem, UnitType>
            {
                [UnitSystem.Metric] = UnitType.Millimeter,
                [UnitSystem.Imperial] = UnitType.Inch
            };

        /// <summary>
        /// Metric velocity is given in meters per second and Imperial velocity in inches per
        /// microsecond.
        /// </summary>
        private static readonly Dictionary<UnitSystem, UnitType> VelocityUnitTypes =
            new Dictionary<UnitSystem, UnitType>
            {
                [UnitSystem.Metric] = UnitType.MeterPerSecond,
                [UnitSystem.Imperial] = UnitType.InchPerMicrosecond
            };

        /// <summary>
        /// Scan speed has its own map, so the same system maps it to per-second units that differ
        /// from the velocity units.
        /// </summary>
        private static readonly Dictionary<UnitSystem, UnitType> ScanSpeedUnitTypes =
            new Dictionary<UnitSystem, UnitType>
            {
                [UnitSystem.Metric] = UnitType.MillimeterPerSecond,
                [UnitSystem.Imperial] = UnitType.InchPerSecond
            };

        /// <summary>
        /// Each step-per-length unit matches the distance unit of the same system, millimeter or
        /// inch.
        /// </summary>
        private static readonly Dictionary<UnitSystem, UnitType> StepPerDistanceUnitTypes =
            new Dictionary<UnitSystem, UnitType>
            {
                [UnitSystem.Metric] = UnitType.StepPerMillimeter,
                [UnitSystem.Imperial] = UnitType.StepPerInch
            };

        /// <summary>
        /// Each attenuation unit is decibels over the distance unit of the same system.
        /// </summary>
        private static readonly Dictionary<UnitSystem, UnitType> AttenuationPerDistanceUnitTypes =
            new Dictionary<UnitSystem, UnitType>
            {
                [UnitSystem.Metric] = UnitType.DecibelPerMillimeter,
                [UnitSystem.Imperial] = UnitType.DecibelPerInch
            };
    }
}
