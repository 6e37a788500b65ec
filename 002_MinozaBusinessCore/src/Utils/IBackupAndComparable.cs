using System;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Exposes the methods required to be a backup-able and be-able to compare the current version with the back-up.
    /// </summary>
    internal interface IBackupAndComparable
    {
        /// <summary>
        /// Backup the current version.
        /// </summary>
        void Backup();

        /// <summary>
        /// Compare the current version with the last backup.
        /// </summary>
        void Compare();

        /// <summary>
        /// Enter backup scope.
        /// </summary>
        IDisposable GetScope();
    }
}
