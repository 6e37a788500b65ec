/*
 * Adds creating or opening, writing setup, preview and raw cycle data, and saving to the
 * IX3FileReader operations of an X3 file.
 */
using Minoza.DataComponent;
using Minoza.Model;
using Minoza.Model.Tool;
using System;
using System.IO;

namespace Minoza.FileAccess.X3File
{
    public interface IX3File : IX3FileReader, IDisposable
    {
        IRawCycleFile RawCycleFile { get; }
        bool HasModelAndBusinessSetup { get; }
        void SaveAndClose();
        void WritePreview(X3Preview preview);
        void WriteSetup(Setup setup);
        bool WriteNext(DataComponent.RawData.IRawCycleData rawCycleData);
        /// <summary>
        /// Unlike WriteNext, which returns only a bool, this reports a PositionStatus for the given
        /// position.
        /// </summary>
        PositionStatus WriteAt(Position position, DataComponent.RawData.IRawCycleData rawCycleData);
        void SetPatchSize(DataComponent.RawCycleStream.Size capacity);
        void Save();
        /// <summary>
        /// With its defaults, it opens an existing file read-only and without sharing.
        /// </summary>
        bool OpenExisting(string fullFilePathName, bool readOnly = true, FileMode fileMode = FileMode.Open, FileShare fileShare = FileShare.None);
        void Create(string fullFilePathName, FileMode fileMode, RawCycleDataPlacementType placementType);
        void Initialize();
        void WriteSetupAndPreview(Setup setup);
    }
}
