/*
 * Read-only access to the current unit system and the distance unit type, both as choice
 * properties.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Tool
{
    using Minoza.Model.Display;

    internal interface IUnits
    {
        IReadOnlyChoiceProperty<UnitSystem> CurrentUnitSystem { get; }
        IReadOnlyChoiceProperty<UnitType> DistanceUnitType { get; }
    }
}
