// ReSharper disable InconsistentNaming

namespace Minoza.Model.Version
{
    /// <summary>
    /// Interface for a set of system informations.
    /// </summary>
    public interface ISystemInformation
    {
        #region Properties

        /// <summary>
        /// Gets the type of the application.
        /// </summary>
        ApplicationType ApplicationType
        {
            // Returns Unknown when the application type is not specified.
            get;
        }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        string ApplicationName
        {
            get;
        }

        /// <summary>
        /// Gets the Version Information.
        /// </summary>
        IVersionInformation VersionInformation
        {
            get;
        }
        #endregion
    }
}
