/*
 * Plain settable data holder: an identified, named configuration tied to a scan area id, with a
 * usage string and an Ultrasound block.
 */
namespace Minoza.Domain.Setup.Configuration
{
    public class Configuration
    {
        public uint id { get; set; }
        public string name { get; set; }
        public uint scanAreaId { get; set; }
        public string usage { get; set; }
        public Ultrasound.Ultrasound ultrasound { get; set; }
    }
}
