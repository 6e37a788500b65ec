/*
 * Keeps two file names, one for the setup and one for the data, and publishes whichever one is
 * selected through a single read-only value property. The property's getter reads the selection
 * flag and the matching name each time it is read, so changing a name only needs a change
 * notification, not a new value. Every setter strips the directory part with Path.GetFileName and
 * returns early when nothing changed. A notification is raised only when the changed name is the
 * one currently shown, or when the selection itself flips. The setup name is shown first, and the
 * data name stays null until SetDataFileName is called.
 */
using System.IO;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;

namespace Minoza.Model.Display
{
    public sealed class FileName : IInternalFileName
    {
        private readonly string _defaultFileName;
        private readonly SimpleValueProperty<string> _fileNameProperty;

        private string _setupFileName;
        private string _dataFileName;
        private bool   _displaySetupFileName;

        public IValueProperty<string> DisplayFileName => _fileNameProperty;

        public string DefaultFileName => _defaultFileName;

        /// <summary>
        /// When isDefaultSetup is true, setupFilePath is ignored and the setup name starts as the
        /// default name.
        /// </summary>
        public FileName(string defaultFileName, bool isDefaultSetup, string setupFilePath)
        {
            _defaultFileName          = defaultFileName;

            _displaySetupFileName     = true;
            _setupFileName            = isDefaultSetup ? _defaultFileName : Path.GetFileName(setupFilePath);

            // The property is built last. Its getter closes over this instance and reads the
            // fields lazily, so later changes to them are seen without rebuilding it.
            _fileNameProperty = InitializeFileName();
        }

        private SimpleValueProperty<string> InitializeFileName()
        {
            string GetFileName()
            {
                if (_displaySetupFileName)
                {
                    return _setupFileName;
                }

                return _dataFileName;
            }

            // Passes a getter, no setter, and a predicate that always returns true.
            return new SimpleValueProperty<string>(GetFileName, null, () => true);
        }

        public void SetDataFileName(string fileName)
        {
            // A full path such as C:\data\scan.dat is reduced to scan.dat before the comparison,
            // so the same file given through different folders counts as unchanged.
            fileName = Path.GetFileName(fileName);
            if (_dataFileName == fileName)
            {
                return; // Same value, nothing to do.
            }

            _dataFileName = fileName;

            if (_displaySetupFileName)
            {
                // not relevant.
            }
            else
            {
                // The data name is on screen only in this branch, so only here does the view need
                // to re-read it.
                _fileNameProperty.NotifyValuePropertyChanged();
            }
        }

        public void SetSetupFileName(string fileName)
        {
            // The path is stripped first so that equality is checked on the bare file name.
            fileName = Path.GetFileName(fileName);
            if (_setupFileName == fileName)
            {
                return; // Same value, nothing to do.
            }
            _setupFileName = fileName;

            if (_displaySetupFileName)
            {
                _fileNameProperty.NotifyValuePropertyChanged();
            }
            else
            {
                // display Data file, so not relevant.
            }
        }

        public void DisplaySetupName()
        {
            if (_displaySetupFileName)
            {
                return;// No need to update, we already display the setup name.
            }

            _displaySetupFileName = true;
            _fileNameProperty.NotifyValuePropertyChanged();
        }

        public void DisplayDataFileName()
        {
            if (!_displaySetupFileName)
            {
                return;// No need to update, we already display the data name.
            }

            _displaySetupFileName = false; 
            _fileNameProperty.NotifyValuePropertyChanged();
        }

        public void ResetSetupFileName()
        {
            // The comparison uses the stored default as is. Unlike the setters, no
            // Path.GetFileName is applied here.
            if (_setupFileName == _defaultFileName)
            {
                return; // Same value, nothing to do.
            }

            _setupFileName = _defaultFileName;

            if (_displaySetupFileName)
            {
                _fileNameProperty.NotifyValuePropertyChanged();
            }
            else
            {
                // no relevant
            }
        }
    }
}
