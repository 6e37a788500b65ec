namespace Minoza.BusinessCore.Programming
{
    using BaseUtil.Net.Interval;
    using Minoza.DataComponent.ProcessConfiguration;
    using Minoza.Model.Filter;
    using Minoza.Model.UltrasoundTechnology;
    using Minoza.Model.UltrasoundTechnology.Sizing;
    using System.Collections.Generic;

    /// <summary>
    /// Interface to accessd dataLayer's gain configuration
    /// </summary>
    /// <remarks>
    /// flow Gain, etc. are stored in smart pointers, inside PA or conventional settings<br/>
    /// these settings are transmitted to dataLayer with IDataLayer.xxxxUpdate, but everything is done only when data is sent by CPU2.<br/>
    /// CPU1 accesses directly to datalayer with the IDataLayerAScanSettings interface (not defined yet).<br/>
    /// If the client needs to get back to CPU2, it can use the [TBD] pointers (which implies getting the used FactoryId).<br/>
    /// </remarks>
    public interface IDataLayerAScanConfiguration
    {
        /// <summary>
        /// Gets or sets a value indicating whether DeferUpdate for datalayer.
        /// </summary>
        bool DeferUpdate { get; set; }

        /// <summary>
        /// Requested values are what was asked for; programmed values are what the hardware got,
        /// which may differ after limits are applied.
        /// </summary>
        double GetRequestedAScanStart(GroupIdentifier groupId);

        double GetProgrammedAScanStart(GroupIdentifier groupId);

        void SetRequestedAScanStart(GroupIdentifier groupId, double ascanStart);

        /// <summary>
        /// Programmed values are set per context, though the group overloads read them per group.
        /// </summary>
        void SetProgrammedAScanStart(GroupIdentifier groupId, uint contextId, double ascanStart);

        double GetRequestedAScanRange(GroupIdentifier groupId);

        double GetProgrammedAScanRange(GroupIdentifier groupId);

        void SetRequestedAScanRange(GroupIdentifier groupId, double ascanRange);

        void SetProgrammedAScanRange(GroupIdentifier groupId, uint contextId, double ascanRange);

        /// <summary>
        /// Fills the programmed A-scan range cache. Refer to <see cref="ClearProgrammedAScanRangeCache"/> for cache expiration.
        /// </summary>
        /// <remarks>
        /// Expensiveness is hidden to the upper layers (such as private data HAL service gateway),
        /// but not sure, it should be inspection heavy load only.
        /// </remarks>
        /// <param name="groupId">The group identifier.</param>
        /// <exception cref="System.InvalidOperationException">Raised when already cached yet.</exception>
        void FillProgrammedAScanRangeCache(GroupIdentifier groupId);

        /// <summary>
        /// Clears the programmed A-scan range cache.
        /// </summary>
        /// <remarks>
        /// If expensive with cache load/free, the bugs should
        /// tempered with just after the program switching whether cached or not. 
        /// </remarks>
        void ClearProgrammedAScanRangeCache();

        /// <summary>
        /// Per-context overloads of the group-level getters and setters above.
        /// </summary>
        double GetRequestedAScanStart(GroupIdentifier groupId, uint contextId);

        double GetProgrammedAScanStart(GroupIdentifier groupId, uint contextId);

        void SetRequestedAScanStart(GroupIdentifier groupId, uint contextId, double ascanStart);

        double GetRequestedAScanRange(GroupIdentifier groupId, uint contextId);

        double GetProgrammedAScanRange(GroupIdentifier groupId, uint contextId);

        void SetRequestedAScanRange(GroupIdentifier groupId, uint contextId, double ascanRange);

        double GetBeamGain(GroupIdentifier groupId, uint contextId);

        void SetBeamGain(GroupIdentifier groupId, uint contextId, double beamGain);

        double GetSumGain(GroupIdentifier groupId, uint contextId);

        /// <summary>
        /// Automatic sum gain is stored with the value, so set both together through SetSumGain.
        /// </summary>
        bool GetSumGainIsAutomatic(GroupIdentifier groupId, uint contextId);

        void SetSumGain(GroupIdentifier groupId, uint contextId, double sumGain, bool auto);

        SynchronizationSource GetAScanSynchronization(GroupIdentifier groupId);

        void SetAScanSynchronization(GroupIdentifier groupId, SynchronizationSource source);

        double GetGain(GroupIdentifier groupId);

        void SetGain(GroupIdentifier groupId, double gain);

        /// <summary>
        /// Updates only the cached soft gain; SetSoftGain sets the gain applied by A-scan
        /// computation.
        /// </summary>
        void SetCachedSoftGain(GroupIdentifier groupId, double softGainInDecibels);

        /// <summary>
        /// Sets the gain applied by the A-Scan computation.
        /// </summary>
        /// <param name="groupId">Identifier of the group.</param>
        /// <param name="softGainInDecibels">The soft gain.</param>
        void SetSoftGain(GroupIdentifier groupId, double softGainInDecibels);

        /// <summary>
        /// Gets the rectification.
        /// </summary>
        /// <param name="groupId">Identifier of the group.</param>
        /// <returns>Type of <see cref="RectificationType">RectificationType</see></returns>
        RectificationType GetRectification(GroupIdentifier groupId);

        /// <summary>
        /// Sets the rectification.
        /// </summary>
        /// <param name="groupId">Identifier of the group.</param>
        /// <param name="type">Type of <see cref="RectificationType">RectificationType</see></param>
        void SetRectification(GroupIdentifier groupId, RectificationType type);

        /// <summary>
        /// Gets the points quantity of AScan of the selected group.
        /// </summary>
        /// <param name="groupId">Identifier of the group.</param>
        /// <returns>The points quantity of AScan</returns>
        uint GetPointsQuantity(GroupIdentifier groupId);

        /// <summary>
        /// Sets the points quantity of AScan of the selected group.
        /// </summary>
        /// <param name="groupId">Identifier of the group.</param>
        /// <param name="quantity">The points quantity of AScan</param>
        void SetPointsQuantity(GroupIdentifier groupId, uint quantity);

        /// <summary>
        /// range, pointQuantity and scaleFactor are applied in one call so they stay consistent.
        /// </summary>
        void SetAScanSignalLength(GroupIdentifier groupId, double range, int pointQuantity, int scaleFactor);

        /// <summary>
        /// One start per entry in the list.
        /// </summary>
        void SetAscanSignalStart(GroupIdentifier groupId, IReadOnlyList<double> ascanStart);

        int GetScaleFactor(GroupIdentifier groupId);

        void SetScaleFactor(GroupIdentifier groupId, int scaleFactor);

        double GetRejectionLevel(GroupIdentifier groupId);

        void SetRejectionLevel(GroupIdentifier groupId, double level);

        uint GetAveragingFactor(GroupIdentifier groupId);

        void SetAveragingFactor(GroupIdentifier groupId, uint factor);

        bool GetVideoFilterEnabled(GroupIdentifier groupId);

        void SetVideoFilterEnabled(GroupIdentifier groupId, bool enabled);

        FilterInfo GetVideoFilter(GroupIdentifier groupId);

        void SetVideoFilter(GroupIdentifier groupId, FilterInfo filter);

        bool GetInterpolationEnabled(GroupIdentifier groupId);

        void SetInterpolationEnabled(GroupIdentifier groupId, bool interpolationEnabled);

        /// <summary>
        /// Read-only here; it has no setter in this interface.
        /// </summary>
        uint GetInterpolationFactor(GroupIdentifier groupId);

        IReadOnlySizingCurve GetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId);

        /// <summary>
        /// isSynchro tells whether the curve is on the synchro beam, as in
        /// ReprogramTimeCorrectedGainCurve.
        /// </summary>
        void SetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId, IReadOnlySizingCurve curve, bool isSynchro);

        /// <summary>
        /// Reprograms the time corrected gain (gain turbo) curve on hardware.
        /// </summary>
        /// <remarks>
        /// Invoked upon group-id change if acquisition settings section must be updated.
        /// </remarks>
        /// <param name="isSynchro">true if the time corrected gain is on the synchro beam.</param>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">focusing law Id.</param>
        void ReprogramTimeCorrectedGainCurve(bool isSynchro, GroupIdentifier groupId, uint contextId);

        /// <summary>
        /// Gets the low pass filter cutoff frequency (Hz) from the given probe frequency (Hz), for soft process when this gain 
        /// apply with it. 
        /// Both given & returned frequencies are floating values instead of enumeration since in case of masking some gain are not in groups
        /// (<see cref="AscanGainConfiguration.GetDeviceSmoothingFilterFromFrequency"/>)
        /// </summary>
        /// <param name="probeFrequency">The probe frequency.</param>
        /// <returns>scoping off cutoff frequency corresponding to the given probe frequency</returns>
        double GetDeviceSmoothingFilterFromFrequency(double probeFrequency);

        /// <summary>
        /// Gets the initial soft gain definitions for soft process post cscan.
        /// </summary>
        /// <param name="contextIdConverter">Converter for conventional context id.</param>
        /// <returns>Definitions.</returns>
        List<CscanSoftProcessConfiguration.SoftGain> GetInitialSoftGainsDefinitions(IContextIdConverter contextIdConverter);
    }
}
