using DataValueUnit = Minoza.Domain.Setup.Enums.DataValueUnit;

namespace Minoza.Domain.Setup40.Group
{
    /// <summary>
    /// The range of the stored samples (min, max) and, where set, the range in the unit they
    /// stand for (unitMin, unitMax).
    /// </summary>
    public class DataValue
    {
        public DataValueUnit unit { get; set; }
        public int min { get; set; }
        public int max { get; set; }
        public int? unitMin { get; set; }
        public int? unitMax { get; set; }
    }
}
