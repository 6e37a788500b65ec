/*
 * One column: an int id with its GainMap.
 */
namespace Minoza.Domain.Setup.Group.Ultrasound
{
    public class Columns
    {
        public int id { get; set; }
        public GainMap gainMap { get; set; }
    }
}
