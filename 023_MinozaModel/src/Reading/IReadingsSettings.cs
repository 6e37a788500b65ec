using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Collections;
using System.Collections.Generic;
namespace Minoza.Model.Reading
{
    /// <summary>
    /// Reading manager.
    /// </summary>
    public interface IReadingsSettings
    {
        /// <summary>
        /// Reading Manager to send reading.
        /// </summary>
        IReadingsSetter ReadingsSetter { get; }

        /// <summary>
        /// Gets the reading manager.
        /// </summary>
        IReadingService ReadingService { get; }

        /// <summary>
        /// Selected readings.
        /// </summary>
        IChoiceProperty<IObservableReadOnlyList<IReading>> SelectedReadings { get; }

        /// <summary>
        /// Reading selection.
        /// </summary>
        IReadingSelection ReadingSelection { get; }

        /// <summary>
        /// Gets the current reading.
        /// </summary>
        IReading GetReading(ReadingType readingType);
    }

    /// <summary>
    /// Reading Manager to send reading.
    /// </summary>
    public interface IReadingsSetter
    {
        /// <summary>
        /// Sets the current reading
        /// </summary>
        /// <param name="readingType">The reading type to set as the current reading.</param>
        /// <param name="listIndex">Index of the n th reading with the same type.</param>
        /// <param name="readingIndex">Index of the reading.</param>
        void SetCurrentReading(ReadingType readingType, int listIndex, int readingIndex);

        /// <summary>
        /// Set the whole current readings.
        /// </summary>
        /// <param name="readings">New current readings list.</param>
        void SetCurrentReadings(IReadOnlyList<IReadOnlyList<ReadingType>> readings);

        /// <summary>
        /// Set current reading lists without synchronizing to the acquisition unit.
        /// </summary>
        /// <param name="readings">new current readings list</param>
        void SetCurrentReadingsWithoutSynchronization(IReadOnlyList<IReadOnlyList<ReadingType>> readings);
    }

    /// <summary>
    /// Groups the reading definitions by measurement mode and by category, and lists the reading
    /// types allowed in a given measurement mode.
    /// </summary>
    public interface IReadingService
    {
        /// <summary>
        /// Each measurement mode definition maps to the reading definitions that can be picked
        /// while that mode is active.
        /// </summary>
        IDictionary<MeasurementModeDefinition, IEnumerable<ReadingDefinition>> GetReadingDefinitionsByMeasurementMode();

        /// <summary>
        /// Same reading definitions grouped by category; one definition can show up under several
        /// keys across the two dictionaries.
        /// </summary>
        IDictionary<ReadingCategoryDefinition, IEnumerable<ReadingDefinition>> GetReadingDefinitionsByCategory();

        /// <summary>
        /// Reading types allowed for the mode; callers should offer only these in the reading
        /// selection.
        /// </summary>
        IEnumerable<ReadingType> GetReadingTypes(MeasurementMode measurementMode);
    }
}
