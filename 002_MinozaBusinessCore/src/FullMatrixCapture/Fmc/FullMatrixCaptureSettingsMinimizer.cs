/*
 * Merges the full matrix capture settings of a sequence of total focusing method context groups
 * into one shared settings object whose pulser and receiver sets form the contiguous span covering
 * every group. DefineMinimalSettingsFromContextGroups empties the collection and passes the groups
 * in order to UpdateSettingsCollectionAfterAddingGroup. The first group seeds the collection with
 * its own settings, and each later group widens that entry and is pointed at it. CanMinimize
 * checks each merge, and a true result stops the pass with FmcQuantityException, leaving groups
 * already processed attached to the partly widened settings.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Capabilities;

namespace Minoza.BusinessCore.FullMatrixCapture.Fmc
{
    /// <summary>
    /// Provides interface for determine minimal fmc settings by current context group collection.
    /// </summary>
    static class FullMatrixCaptureSettingsMinimizer
    {
        /// <summary>
        /// Defines settings collection by current context group.
        /// </summary>
        /// <param name="settingsCollection">Collection of fmc settings to know count and to change; </param>
        /// <param name="contextGroupCollection">Collection of context groups for merging; </param>
        /// <param name="deviceCapabilities">Capabilities of used device, for limitation; </param>
        public static void DefineMinimalSettingsFromContextGroups(IFullMatrixCaptureSettingsCollection settingsCollection, IEnumerable<ITotalFocusingMethodContextGroup> contextGroupCollection, DeviceCapabilities deviceCapabilities)
        {
            // Starting from an empty collection makes the first group take the seeding branch, so
            // results from an earlier pass are never mixed into this merge.
            if (settingsCollection.Count != 0)
            {
                settingsCollection.Clear();
            }

            foreach (var group in contextGroupCollection)
            {
                UpdateSettingsCollectionAfterAddingGroup(settingsCollection, group, deviceCapabilities);
            }
        }

        private static void UpdateSettingsCollectionAfterAddingGroup(IDictionary<uint, IFullMatrixCaptureSettings> settingsCollection, ITotalFocusingMethodContextGroup group, DeviceCapabilities deviceCapabilities)
        {
            if (settingsCollection.Values.Count > 0)
            {
                var settings = settingsCollection.Values.First();
                // The bounds join the current span with the group's first and last pulser; e.g. a
                // current 0..7 and a group 16..23 give 0..23, which also takes in 8..15 although
                // neither had them. Receivers are widened the same way.
                var minPulsers = (int)System.Math.Min(settings.PulsersWithoutSparse.Min(), group.FirstPulser.Value);
                var maxPulsers = (int)System.Math.Max(settings.PulsersWithoutSparse.Max(), group.LastPulser.Value);
                var minReceivers = (int)System.Math.Min(settings.Receivers.Min(), group.FirstReceiver.Value);
                var maxReceivers = (int)System.Math.Max(settings.Receivers.Max(), group.LastReceiver.Value);

                // A true result means the group's probe assembly, pulse width or pulser frequency
                // differs from the shared settings, or a widened count falls outside the device
                // limits.
                if (CanMinimize(group, deviceCapabilities, maxPulsers, minPulsers, maxReceivers, minReceivers, settings))
                {
                    throw new FmcQuantityException();
                }

                // Range(min, max - min + 1) lists every index from min to max inclusive; for 0..23
                // that is 24 values.
                var newPulsers = System.Linq.Enumerable.Range(minPulsers, maxPulsers - minPulsers + 1).Select(i => (uint)i);
                settings.PulsersWithoutSparse.Swap(newPulsers);
                // When sparse is applied, Pulsers keeps its sparse subset and only the full
                // PulsersWithoutSparse list is widened.
                if (!settings.IsSparseApplied)
                {
                    settings.Pulsers.Swap(newPulsers);
                }

                var newReceivers = System.Linq.Enumerable.Range(minReceivers, maxReceivers - minReceivers + 1).Select(i => (uint)i);
                settings.Receivers.Swap(newReceivers);

                // Every later group ends up sharing the first group's settings object, so a change
                // made to it through one group is seen by all of them.
                group.FullMatrixCaptureSettings = settings;
            }
            else
            {
                // The first group seeds the collection with its own settings, reset to exactly its
                // own pulsers and receivers.
                var f = group.FullMatrixCaptureSettings;

                f.PulsersWithoutSparse.Swap(group.Pulsers);
                if (!f.IsSparseApplied)
                {
                    f.Pulsers.Swap(group.Pulsers);
                }

                f.Receivers.Swap(group.Receivers);

                // Keyed by the settings ID; later groups never add entries, so the collection
                // holds at most one.
                settingsCollection.Add(f.ID, f);
            }
        }

        private static bool CanMinimize(ITotalFocusingMethodContextGroup group, DeviceCapabilities deviceCapabilities, long maxPulsers, long minPulsers, long maxReceivers, long minReceivers, IFullMatrixCaptureSettings fmcSettings)
        {
            // Counts are inclusive spans; e.g. min 0 and max 23 give 24.
            int pulserCount = (int)(maxPulsers - minPulsers + 1);
            int receiverCount = (int)(maxReceivers - minReceivers + 1);

            if (!fmcSettings.ProbeAssemblyIdentifier.Equals(group.FullMatrixCaptureSettings.ProbeAssemblyIdentifier)
                || !fmcSettings.PulseWidth.Value.Equals(group.FullMatrixCaptureSettings.PulseWidth.Value)
                || !fmcSettings.PulserFrequency.Value.Equals(group.FullMatrixCaptureSettings.PulserFrequency.Value))
            {
                return true;
            }
            
            // Each count must lie within the device's closed quantity interval; a count below the
            // lower or above the upper boundary returns true.
            return (pulserCount < (int)deviceCapabilities.FullMatrixCaptureCapabilities.PulserQuantityInterval.LowerBoundary) || (pulserCount > (int)deviceCapabilities.FullMatrixCaptureCapabilities.PulserQuantityInterval.UpperBoundary)
                   || (receiverCount < (int)deviceCapabilities.FullMatrixCaptureCapabilities.ReceiverQuantityInterval.LowerBoundary) || (receiverCount > (int)deviceCapabilities.FullMatrixCaptureCapabilities.ReceiverQuantityInterval.UpperBoundary);
        }
    }
}
