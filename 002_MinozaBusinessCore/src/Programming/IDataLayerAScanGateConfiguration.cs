using System;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Filter;
using System.Collections.Generic;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Programming
{
    /// <summary>
    /// Defines methods to program gain and A-Scan of the gates of one inspection setup.
    /// By default, data layer configurations are written to hardware.
    /// Set DeferUpdate to true to only write the configurations to the device at a later stage.
    /// </summary>
    public interface IDataLayerAScanGateConfiguration
    {
        /// <summary>
        /// Get or set whether data layer configuration updates are deferred. Set to True if updates
        /// are written to hardware with Wizard and then deferred. This will avoid redundant updates when Wizard
        /// completes and will improve wakeup time from hibernation (when all settings are deferred).
        /// </summary>
        bool DeferUpdate { get; set; }

        /// <summary>
        /// Only gets the AScan Start Position defined for the Gate.
        /// Returns 0 if the group has no A-Scan.
        /// </summary>
        double GetRequestedAScanStart(GroupIdentifier groupId);

        /// <summary>
        /// Only gets the AScan Start Position previously provided for the Gate.
        /// Returns 0 if the group has no A-Scan.
        /// WARNING : this is an error prone getter, must only be used internally in the plugin specific calculation
        /// </summary>
        double GetProgrammedAScanStart(GroupIdentifier groupId);

        /// <summary>
        /// Only sets the AScan Start Position to be defined for the Gate.
        /// WARNING : this is an error prone setter, must only be used internally in the plugin specific calculation
        /// </summary>
        void SetRequestedAScanStart(GroupIdentifier groupId, double ascanStart);

        /// <summary>
        /// Only sets the AScan Start Position to be defined for the Gate.
        /// WARNING : this is an error prone setter, must only be used internally in the plugin specific calculation
        /// </summary>
        void SetProgrammedAScanStart(GroupIdentifier groupId, UInt32 contextId, double ascanStart);

        /// <summary>
        /// Only gets the AScan Range defined for the Gate.
        /// Returns 0 if the group has no A-Scan.
        /// WARNING : this is an error prone getter, must only be used internally in the plugin specific calculation
        /// </summary>
        double GetRequestedAScanRange(GroupIdentifier groupId);

        /// <summary>
        /// Only gets the AScan Range previously provided for the Gate.
        /// Returns 0 if the group has no A-Scan.
        /// </summary>
        double GetProgrammedAScanRange(GroupIdentifier groupId);

        /// <summary>
        /// Only gets the AScan Range previously provided for the Gate in High Speed A-Scan context.
        /// Returns 0 if the group has no A-Scan.
        /// </summary>
        double GetProgrammedAScanRangeHSG(GroupIdentifier groupId);

        /// <summary>
        /// Only sets the AScan Range to be defined for the Gate.
        /// WARNING : this is an error prone setter, must only be used internally in the plugin specific calculation
        /// </summary>
        void SetRequestedAScanRange(GroupIdentifier groupId, double ascanRange);

        /// <summary>
        /// Only sets the AScan Range to be defined for the Gate.
        /// WARNING : this is an error prone setter, must only be used internally in the plugin specific calculation
        /// </summary>
        void SetProgrammedAScanRange(GroupIdentifier groupId, UInt32 contextId, double ascanRange);

        /// <summary>
        /// Only gets the AScanRange in seconds defined for the Gate.
        /// Returns 0 if the group has no A-Scan.
        /// </summary>
        double GetRequestedAscanRangeInSeconds(GroupIdentifier groupId, uint contextId);

        /// <summary>
        /// Only gets the AScan Start Position defined for the Gate.
        /// Returns 0 if the group has no A-Scan.
        /// </summary>
        double GetRequestedAScanStart(GroupIdentifier groupId, UInt32 contextId);

        /// <summary>
        /// Only gets the AScan Start Position previously provided for the Gate.
        /// Returns 0 if the group has no A-Scan.
        /// WARNING : this is an error prone getter, must only be used internally in the plugin specific calculation
        /// </summary>
        double GetProgrammedAScanStart(GroupIdentifier groupId, UInt32 contextId);

        /// <summary>
        /// Only sets the AScan Start Position to be defined for the Gate.
        /// WARNING : this is an error prone setter, must only be used internally in the plugin specific calculation
        /// </summary>
        void SetRequestedAScanStart(GroupIdentifier groupId, UInt32 contextId, double ascanStart);

        /// <summary>
        /// Only gets the AScan Range defined for the Gate.
        /// Returns 0 if the group has no A-Scan.
        /// WARNING : this is an error prone getter, must only be used internally in the plugin specific calculation
        /// </summary>
        double GetRequestedAScanRange(GroupIdentifier groupId, UInt32 contextId);

        /// <summary>
        /// Only gets the AScan Range previously provided for the Gate.
        /// Returns 0 if the group has no A-Scan.
        /// </summary>
        double GetProgrammedAScanRange(GroupIdentifier groupId, UInt32 contextId);

        /// <summary>
        /// Only sets the AScan Range to be defined for the Gate.
        /// WARNING : this is an error prone setter, must only be used internally in the plugin specific calculation
        /// </summary>
        void SetRequestedAScanRange(GroupIdentifier groupId, UInt32 contextId, double ascanRange);

        /// <summary>
        /// Gets the BeamGain defined for the Gate/Wedge (Shown in Time Corrected Gain + Beam Table).
        /// Returns 0 if the group has no A-Scan.
        /// </summary>
        double GetBeamGain(GroupIdentifier groupId, UInt32 contextId);

        /// <summary>
        /// Sets the BeamGain defined for the Gate/Wedge (Shown in Time Corrected Gain + Beam Table).
        /// Does nothing if the group has no A-Scan.
        /// </summary>
        void SetBeamGain(GroupIdentifier groupId, UInt32 contextId, double beamGain);

        /// <summary>
        /// Gets the SUM Gain defined for the Gate/Wedge (Shown in Time Corrected Gain + Beam Table).
        /// Returns 0 if the group has no A-Scan.
        /// </summary>
        double GetSumGain(GroupIdentifier groupId, UInt32 contextId);

        /// <summary>
        /// Gets the SUM Gain automatic/manual state defined for the Gate/Wedge (Shown in Time Corrected Gain + Beam Table).
        /// Returns false if the group has no A-Scan.
        /// </summary>
        bool GetSumGainIsAutomatic(GroupIdentifier groupId, UInt32 contextId);

        /// <summary>
        /// Sets the SUM Gain defined for the Gate/Wedge (Shown in Time Corrected Gain + Beam Table).
        /// Does nothing if the group has no A-Scan.
        /// </summary>
        void SetSumGain(GroupIdentifier groupId, UInt32 contextId, double sumGain, bool auto);

        /// <summary>
        /// Gets the configured sycnhronisation source of the backwall.
        /// </summary>
        SynchronizationSource GetAScanSynchronization(GroupIdentifier groupId);

        /// <summary>
        /// Sets the configured sycnhronisation source of the backwall.
        /// </summary>
        void SetAScanSynchronization(GroupIdentifier groupId, SynchronizationSource source);

        /// <summary>
        /// Get the gain for a given group.
        /// </summary>
        /// <param name="groupId">The group for which to retreive the gain.</param>
        /// <returns>The gain value in dB.</returns>
        double GetGain(GroupIdentifier groupId);

        /// <summary>
        /// Set the gain for a given group.
        /// </summary>
        /// <param name="groupId">The group for which to set the gain.</param>
        /// <param name="gain">The value of the gain in dB.</param>
        void SetGain(GroupIdentifier groupId, double gain);

        /// <summary>
        /// Change the cached value of the Soft Gain for the setup, without updating the
        /// hardware configuration
        /// </summary>
        /// <param name="groupId">the group for which to get the Soft Gain</param>
        /// <param name="softGainInDecibels">the new cached value</param>
        void SetCachedSoftGain(GroupIdentifier groupId, double softGainInDecibels);


        /// <summary>
        /// Change the Soft Gain for the setup
        /// </summary>
        /// <param name="groupId">the group for which to get the Soft Gain</param>
        void SetSoftGain(GroupIdentifier groupId, double softGainInDecibels);

        /// <summary>
        /// Get the Extra A-Scan range to display for a given group.
        /// </summary>
        /// <param name="groupId">The group for which to retreive the Extra A-Scan range.</param>
        /// <returns>The type of extra range to display.</returns>
        AscanExtraRangeType GetAScanExtraRange(GroupIdentifier groupId);

        /// <summary>
        /// Set the Extra A-Scan range to display for a given group.
        /// </summary>
        /// <param name="groupId">The group for which to set the Extra A-Scan range.</param>
        /// <param name="extraRange">The type of extra range to display.</param>
        void SetAScanExtraRange(GroupIdentifier groupId, AscanExtraRangeType extraRange);

        /// <summary>
        /// Get the rectification to display for a given group.
        /// </summary>
        /// <param name="groupId">The group for which to retreive the rectification type.</param>
        /// <returns>The type of rectification to apply to display.</returns>
        RectificationType GetRectification(GroupIdentifier groupId);

        /// <summary>
        /// Set the rectification to display for a given group.
        /// </summary>
        /// <param name="groupId">The group for which to set the rectification type.</param>
        /// <param name="type">The type of rectification to apply to display.</param>
        void SetRectification(GroupIdentifier groupId, RectificationType type);

        /// <summary>
        /// Get the points qunatity defined for a given group.
        /// </summary>
        /// <param name="groupId">The group for which to retreive the total points quantity.</param>
        UInt32 GetPointsQuantity(GroupIdentifier groupId);

        /// <summary>
        /// Set the points qunatity defined for a given group.
        /// </summary>
        /// <param name="groupId">The group for which to set the total points quantity.</param>
        void SetPointsQuantity(GroupIdentifier groupId, Boolean automatic, UInt32 quantity);

        /// <summary>
        /// Get the Scale Factor for the group ID.
        /// Returns 200 if group has no A-Scan
        /// </summary>
        Int32 GetScaleFactor(GroupIdentifier groupId);

        /// <summary>
        /// Get if the points quantity is parameted in automatic mode or not.
        /// </summary>
        /// <param name="groupId">The group for which to retreive whether auto or manual.</param>
        Boolean GetPointsQuantityIsAutomatic(GroupIdentifier groupId);

        /// <summary>
        /// Returns the real value corresponding to a single point (for example because of scaling).
        /// </summary>
        UInt32 GetPointQuantityResolution(GroupIdentifier groupId);

        /// <summary>
        /// Get the noise rejection level defined for a given group.
        /// </summary>
        /// <param name="groupId">The group for which to retreive the rejection level.</param>
        /// <returns>The rejection level ratio between 0 and 1.</returns>
        double GetRejectionLevel(GroupIdentifier groupId);

        /// <summary>
        /// Set the Rejection Level for a given group.
        /// </summary>
        /// <param name="groupId">The group for which to load the Rejection Level.</param>
        /// <param name="level">The level of rejection threshold between 0 and 1.</param>
        void SetRejectionLevel(GroupIdentifier groupId, double level);

        /// <summary>
        /// Gets the averaging factor defined
        /// </summary>
        /// <param name="groupId">The group for which to retreive the averaging factor.</param>
        UInt32 GetAveragingFactor(GroupIdentifier groupId);

        /// <summary>
        /// Sets the averaging factor defined
        /// </summary>
        /// <param name="groupId">The group for which to set the averaging factor.</param>
        void SetAveragingFactor(GroupIdentifier groupId, UInt32 factor);

        /// <summary>
        /// Indicates if the video filter is enabled or not.
        /// </summary>
        /// <param name="groupId">The group for which to retreive the status.</param>
        /// <returns>True if video filter is enabled. False if it's not.</returns>
        bool GetVideoFilterEnabled(GroupIdentifier groupId);

        /// <summary>
        /// Enable of disable the filter for this group.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <param name="enabled">True if video filter has to be enabled. False if not.</param>
        void SetVideoFilterEnabled(GroupIdentifier groupId, bool enabled);

        /// <summary>
        /// Get the video filter parameters for this group.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        FilterInfo GetVideoFilter(GroupIdentifier groupId);

        /// <summary>
        /// Set the video filter parameters for this group.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <param name="filter">The filter to set.</param>
        void SetVideoFilter(GroupIdentifier groupId, FilterInfo filter);

        /// <summary>
        /// Returns if interpolation is enabled.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <returns>Returns if interpolation is enabled.</returns>
        bool GetInterpolationEnabled(GroupIdentifier groupId);

        /// <summary>
        /// Sets if interpolation is enabled.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <param name="interpolationEnabled">Enabled state to set.</param>
        void SetInterpolationEnabled(GroupIdentifier groupId, bool interpolationEnabled);

        /// <summary>
        /// Gets the interpolation factor.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        uint GetInterpolationFactor(GroupIdentifier groupId);

        /// <summary>
        /// Gets the Gain Curve for Time Corrected Gain.
        /// </summary>
        IReadOnlySizingCurve GetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId);

        /// <summary>
        /// Sets the Gain Curve for Time Corrected Gain.
        /// Optionally indicates that the curve is to be used for synchro.
        /// </summary>
        void SetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId, IReadOnlySizingCurve curve, bool isSynchro);

        /// <summary>
        /// Reprogram the Gain Curve for Time Corrected Gain. Useful when LW changes speed.
        /// </summary>
        void ReprogramTimeCorrectedGainCurve(bool isSynchro, GroupIdentifier groupId, uint contextId);

        /// <summary>
        /// Returns a device smoothing filter value chosen from the probe frequency. The unit and
        /// rounding rules are set by the implementation, not by this contract. Callers should pass
        /// the same frequency unit the implementation expects, because a mismatched unit would
        /// select a different filter without any error.
        /// </summary>
        double GetDeviceSmoothingFilterFromFrequency(double probeFrequency);

        List<CscanSoftProcessConfiguration.SoftGain> GetInitialSoftGainsDefinitions(IContextIdConverter contextIdConverter);

    }
}
