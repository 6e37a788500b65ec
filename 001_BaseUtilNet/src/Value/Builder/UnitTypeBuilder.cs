using System.Collections.Generic;
using System.Text;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Builder
{
    /// <summary>
    /// Holds the unit of a value to build.
    /// </summary>
    internal class UnitTypeBuilder
    {
        private UnitType _unitType;

        public void Reset()
        {
            _unitType = UnitType.None;
        }

        public void SetUnitType(UnitType unitType)
        {
            _unitType = unitType;
        }

        public UnitType BuildAccessor()
        {
            return _unitType;
        }

        /// <summary>
        /// A unit without a category in UnitUtils cannot be converted, so it is reported.
        /// </summary>
        public IEnumerable<string> GetWarnings()
        {
            if (!UnitUtils._unitTypeCategories.ContainsKey(_unitType))
                yield return $"Unit type \"{_unitType}\" has no unit category and cannot be converted.";
        }

        public void AppendCreationalDetails(StringBuilder stringBuilder)
        {
            stringBuilder.AppendLine($"Unit type : \"{_unitType}\"");
        }
    }
}
