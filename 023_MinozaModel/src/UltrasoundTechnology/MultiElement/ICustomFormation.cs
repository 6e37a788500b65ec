namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Interface to apply a specific file.
    /// </summary>
    public interface ICustomFormation : IUltrasoundFormation
    {
        /// <summary>
        /// Using a set file name method the group can be provided with a TFM law file.
        /// </summary>
        IReadOnlyValueProperty<string> LawFilename
        {
            // The file name is read-only here; change it only through SetFileName.
            get;
        }

        /// <summary>
        /// Sets the file name to edit.
        /// </summary>
        /// <param name="fileName">A string containing file name.</param>
        void SetFileName(string fileName);
    }
}
