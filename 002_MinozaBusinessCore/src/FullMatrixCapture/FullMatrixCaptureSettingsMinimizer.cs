using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Capabilities;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// This class is responsible for determining the new minimal FMC settings configuration,
    /// based on a new set of groups added by user or existing groups with updated data.
    /// </summary>
    internal static class FullMatrixCaptureSettingsMinimizer
    {
        /// <summary>
        /// Defines the minimal settings for the new groups (and existing groups with updated data) that are in groups collection (work set).
        /// </summary>
        public static void DefineMinimalSettingsFromContextGroups(
            IFullMatrixCaptureSettingsCollection settingsCollection,
            IEnumerable<ITotalFocusingMethodContextGroup> contextGroupCollection,
            DeviceCapabilities deviceCapabilities)
        {
            // This pass can happen due to operator deletes all groups.
            if (settingsCollection.Count != 0)
            {
                // Entries are rebuilt from scratch on each pass, so the order of the groups
                // decides which ones share an entry.
                settingsCollection.Clear();
            }

            foreach (var group in contextGroupCollection)
            {
                // If there is a possibility to unify the groups into the FMC settings, then update the settings
                UpdateSettingsCollectionAfterAddingGroup(settingsCollection, group, deviceCapabilities);
            }
        }

        private static void UpdateSettingsCollectionAfterAddingGroup(
            IDictionary<uint, IFullMatrixCaptureSettings> settingsCollection,
            ITotalFocusingMethodContextGroup group,
            DeviceCapabilities deviceCapabilities)
        {
            foreach (var dict in settingsCollection.Values)
            {
                if (dict.ConnectorIdentifier.Equals(group.FullMatrixCaptureSettings.Value.ConnectorIdentifier))
                {
                    if (dict.PulseWidth.Value.Equals(group.FullMatrixCaptureSettings.Value.PulseWidth.Value))
                    {
                        if (dict.PulserFrequency.Value.Equals(group.FullMatrixCaptureSettings.Value.PulserFrequency.Value))
                        {
                            // The merged range spans from the lowest to the highest pulser of the
                            // entry and the group, so any gap between them is filled in and
                            // counted. Example: entry pulsers 1..16 and group pulsers 33..48 give
                            // 1..48, a quantity of 48.
                            long pulserIntersectionMin = Math.Min(dict.PulsersWithoutSparse.Min(), group.FirstPulser.Value);
                            long pulserIntersectionMax = Math.Max(dict.PulsersWithoutSparse.Max(), group.LastPulser.Value);

                            long pulserQtty = pulserIntersectionMax - pulserIntersectionMin + 1;

                            long receiverIntersectionMin = Math.Min(dict.Receivers.Min(), group.FirstReceiver.Value);
                            long receiverIntersectionMax = Math.Max(dict.Receivers.Max(), group.LastReceiver.Value);

                            long rcvQtty = receiverIntersectionMax - receiverIntersectionMin + 1;

                            // If the merged pulser or receiver quantity falls outside the device
                            // interval, this entry is skipped and the next one with the same key
                            // is tried; the group gets its own entry only after none fit.
                            if (pulserQtty < (long)deviceCapabilities.FullMatrixCaptureCapabilities.PulserQuantityInterval.LowerBoundary
                                || pulserQtty > (long)deviceCapabilities.FullMatrixCaptureCapabilities.PulserQuantityInterval.UpperBoundary
                                || rcvQtty < (long)deviceCapabilities.FullMatrixCaptureCapabilities.ReceiverQuantityInterval.LowerBoundary
                                || rcvQtty > (long)deviceCapabilities.FullMatrixCaptureCapabilities.ReceiverQuantityInterval.UpperBoundary)
                            {
                                continue;
                            }

                            var commonPulsersIds = Enumerable.Range((int)pulserIntersectionMin, (int)(pulserIntersectionMax - pulserIntersectionMin + 1))
                                .Select(i => (uint)i);

                            // The unsparsed pulser list always takes the merged range; the active
                            // pulser list is replaced only while no sparse pattern is applied, so
                            // a sparse selection is kept.
                            dict.PulsersWithoutSparse.Swap(commonPulsersIds);

                            if (!dict.IsSparseApplied)
                            {
                                dict.Pulsers.Swap(commonPulsersIds);
                            }

                            var commonReceiversIds = Enumerable.Range((int)receiverIntersectionMin, (int)(receiverIntersectionMax - receiverIntersectionMin + 1))
                                .Select(i => (uint)i);

                            dict.Receivers.Swap(commonReceiversIds);

                            // The group now points at the shared entry, so later groups merging
                            // into it change the ranges this group sees too.
                            group.FullMatrixCaptureSettings.Value = dict;

                            // A group joins at most one entry; returning here keeps it from also
                            // creating its own.
                            return;
                        }
                    }
                }
            }

            // In case the group does not fit in the new settings or has a different device/PW/PRF combination,
            //  create a new settings for the group.
            var newSettings = group.FullMatrixCaptureSettings.Value;

            newSettings.PulsersWithoutSparse.Swap(group.Pulsers);
            if (!newSettings.IsSparseApplied)
            {
                newSettings.Pulsers.Swap(group.Pulsers);
            }

            newSettings.Receivers.Swap(group.Receivers);

            // Add throws if an entry with the same ID is already in the collection.
            settingsCollection.Add(newSettings.ID, newSettings);
        }
    }
}
