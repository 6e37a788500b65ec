/*
 * One Tcg point: a gain value at a time value.
 */
namespace Minoza.Domain.Setup.Group
{
    public class Point
    {
        public double time { get; set; }
        public double gain { get; set; }
    }
}
