/*
 * Exposes read-only identity and version details of the running application and its loaded setup
 * through one settings interface.
 */
namespace Minoza.Model.Version
{
    public interface ISoftwareInformationSettings
    {
        #region Properties

        ApplicationType ApplicationId
        {
            get;
        }

        string ApplicationName
        {
            get;
        }

        IVersionInformation CurrentApplicationVersion
        {
            get;
        }

        /// <summary>
        /// Reported separately from the application version, with the same version information
        /// type.
        /// </summary>
        IVersionInformation CurrentSetupVersion
        {
            get;
        }
        #endregion
    }
}
