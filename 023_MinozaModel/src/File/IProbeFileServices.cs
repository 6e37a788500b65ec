namespace Minoza.Model.File
{
    /// <summary>
    /// Services of the probe and wedge files.
    /// </summary>
    public interface IProbeFileServices
    {
        /// <summary>
        /// Reads again the user probe and wedge files, after they were imported, into the probe
        /// catalogs of the model.
        /// </summary>
        void ImportProbesToModel();
    }
}
