/*
 * Pairs a file name with the raw bytes of a DXF file, both stored as given.
 */
namespace Minoza.Model.Tool
{
    public class CustomOverlaySetup
    {
        public string FileName { get; }
        public byte[] DxfFile { get; }

        public CustomOverlaySetup(string fileName, byte[] dxfFile)
        {
            FileName = fileName;
            DxfFile = dxfFile;
        }
    }
}
