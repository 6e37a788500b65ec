/*
 * Gives the section GUIDs under X3-facing names by reading DataFileDefinition on each access.
 * PresenterSetupSection returns the model section's GUID, so the presenter and model names refer
 * to the same section.
 */
using System;
using Minoza.RAWCycleDataFile.RawCycleFile;

namespace Minoza.FileAccess.X3File
{
    internal static class X3Guid
    {
        #region Sections guid

        public static Guid PresenterSetupSection => DataFileDefinition.ModelSection.Guid;

        public static Guid BusinessSetupSection => DataFileDefinition.BusinessSection.Guid;

        public static Guid DataDescriptor => DataFileDefinition.DescriptorSection.Guid;

        public static Guid DataSection => DataFileDefinition.DataSection.Guid;

        public static Guid PositionSection => DataFileDefinition.PositionSection.Guid;

        public static Guid PreviewSection => DataFileDefinition.PreviewSection.Guid;

        #endregion
    }
}
