namespace Minoza.BusinessCore.Playback
{
    /// <summary>
    /// Callbacks for groups found without data while a tube is read.
    /// </summary>
    public interface INoDataReporter
    {
        /// <summary>
        /// Reports groups, from all enabled readers for a tube whose contents was read, without data.
        /// </summary>
        /// <param name="groupId">The group identifier without data.</param>
        void ReportNoData(uint groupId);

        /// <summary>
        /// Reports groups, from box reader for a tube whose contents was read, without data in the requested box
        /// </summary>
        /// <param name="groupId">The group identifier without data in the requested box.</param>
        void ReportNoDataInBox(uint groupId);
    }
}
