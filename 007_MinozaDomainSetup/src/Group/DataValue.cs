/*
 * Integer min and max bounds with a unit; an unset unit reads as Percentage.
 */
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.Group
{
    public class DataValue
    {
        public int min { get; set; }
        public int max { get; set; }
        public DataValueUnit unit { get; set; }
    }
}
