using System;
using System.Diagnostics;
using Minoza.Foundation.Storage;
using Minoza.Model.File;
using Minoza.FileAccess.FreedomFile;
using Minoza.FileAccess.LegacyFile;

namespace Minoza.FileAccess.Diagnostic
{
    /// <summary>
    /// Records the elapsed time of each base operation. Sharing one Stopwatch means this object
    /// must not be used concurrently.
    /// </summary>
    public class TimedX3FileAccess : X3FileAccess
    {
        #region Fields

        private readonly Stopwatch _watch;

        #endregion

        /// <summary>
        /// nextNDEFeature is accepted but never used here.
        /// </summary>
        public TimedX3FileAccess(ApplicationType application, string defaultFileName, ILegacyFileConverter legacyFileConverter, bool nextNDEFeature = false)
            : base(application, defaultFileName, legacyFileConverter)
        {
            _watch = new Stopwatch();
        }

        #region Setup & Data

        /// <summary>
        /// Loads the setup from the X3 (setup) file - Timed version
        /// </summary>
        /// <param name="source">Origin of location</param>
        /// <param name="fileName">Name of file to load setup from</param>
        /// <returns>An open result</returns>
        public override OpenResult LoadSetup(IStorageLocation source, string fileName, bool isResettingToDefaultSetup)
        {
            _watch.Restart();
            OpenResult result = base.LoadSetup(source, fileName, isResettingToDefaultSetup);

            Statistics stats = Statistics.Instance;
            // Timing is recorded only when the base call returns; if it throws, no sample is
            // added.
            stats?.AddLoadSetup(_watch.Elapsed);

            return result;
        }

        /// <summary>
        /// Loads the traces of the cycles from the file with the given name - Timed Version
        /// </summary>
        /// <param name="source">Origin of location</param>
        /// <param name="fileName">File name to load data from</param>
        /// <returns>An open result</returns>
        public override OpenResult LoadData(IStorageLocation source, string fileName)
        {
            _watch.Restart();
            OpenResult result = base.LoadData(source, fileName);
            
            Statistics stats = Statistics.Instance;
            stats?.AddLoadData(_watch.Elapsed);

            return result;
        }

        #endregion

        #region Setup & Data

        /// <summary>
        /// Writes the contents of setup to the X3 (setup) file - Timed version
        /// </summary>
        public override void SaveSetup(IStorageLocation destination, string fileName, bool saveLastSetupXml)
        {
            _watch.Restart();
            base.SaveSetup(destination, fileName, saveLastSetupXml);
            Statistics.Instance?.AddSaveSetup(_watch.Elapsed);
        }

        /// <summary>
        /// Writes the traces of the cycles in this collection - Timed Version
        /// </summary>
        /// <param name="destination">Destination for acquisition output</param>
        public override void SaveData(IStorageLocation destination, string fileName)
        {
            _watch.Restart();
            base.SaveData(destination, fileName);
            Statistics.Instance?.AddSaveData(_watch.Elapsed);
        }

        #endregion

        public override bool CreateNewStream(bool forceNewFile)
        {
            _watch.Restart();
            bool retVal = base.CreateNewStream(forceNewFile);

            Statistics stats = Statistics.Instance;
            stats?.AddCreateNewStream(_watch.Elapsed);

            return retVal;
        }
    }
}
