/*
 * File name and path strings for a law file.
 */
namespace Minoza.Domain.Setup.Group
{
    public class LawFile
    {
        public string filename { get; set; }
        public string path { get; set; }
    }
}
