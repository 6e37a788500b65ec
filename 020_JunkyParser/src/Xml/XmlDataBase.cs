namespace JunkyParser.Xml
{
    /// <summary>
    /// Naming of the entries of an XML database (one file an entry).
    /// </summary>
    public static class XmlDataBase
    {
        /// <summary>
        /// The name of the entry of a model and a serial number: the model alone when there is no
        /// serial number, otherwise the model and the serial number joined by an underscore.
        /// </summary>
        public static string MergedModelName(string model, string serialNumber)
        {
            return string.IsNullOrEmpty(serialNumber) ? model : model + "_" + serialNumber;
        }
    }
}
