/*
 * Merges the pulser and receiver ranges of several total focusing method context groups into one
 * shared full matrix capture settings object. BuildSingleCompatibleFmc empties the collection and
 * then passes each group, in order, to UpdateSettingsCollectionAfterAddingGroup. The first group's
 * own settings take its pulsers and receivers and become the collection's only entry. Each later
 * group widens that entry's ranges to cover its own and is pointed at it. CanMinimize refuses a
 * merge whose probe assembly, pulse width or frequency differ, or whose combined counts fall
 * outside the device intervals, and the refusal throws FmcQuantityException.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Minoza.BusinessCore.Capabilities;


namespace Minoza.BusinessCore.FullMatrixCapture.Fmc
{
    static class FullMatrixCaptureSettingsCombiner
    {
        public static void BuildSingleCompatibleFmc(IFullMatrixCaptureSettingsCollection settingsCollection,
            IEnumerable<ITotalFocusingMethodContextGroup> contextGroupCollection, DeviceCapabilities deviceCapabilities)
        {
            // Clearing first makes the first group of this call the one whose settings are kept.
            // An empty group sequence leaves the collection empty.
            if (settingsCollection.Count != 0)
                settingsCollection.Clear();

            foreach (ITotalFocusingMethodContextGroup contextGroup in contextGroupCollection)
            {
                UpdateSettingsCollectionAfterAddingGroup(settingsCollection, contextGroup, deviceCapabilities);
            }
        }

        private static void UpdateSettingsCollectionAfterAddingGroup(IDictionary<uint, IFullMatrixCaptureSettings> settingsCollection, ITotalFocusingMethodContextGroup group, DeviceCapabilities deviceCapabilities)
        {
            if (settingsCollection.Values.Count > 0)
            {
                IFullMatrixCaptureSettings existingSettings = settingsCollection.Values.First();

                // maxPulsers holds the lowest index and minPulsers the highest. For example,
                // existing pulsers 0..15 and a group spanning 8..31 give 0 and 31.
                long maxPulsers = Math.Min(existingSettings.PulsersWithoutSparse.Min(), group.FirstPulser.Value);
                long minPulsers = Math.Max(existingSettings.PulsersWithoutSparse.Max(), group.LastPulser.Value);

                long maxReceivers = Math.Min(existingSettings.Receivers.Min(), group.FirstReceiver.Value);
                long minReceivers = Math.Max(existingSettings.Receivers.Max(), group.LastReceiver.Value);

                // The arguments go in as highest then lowest, so inside CanMinimize the difference
                // plus one is the element count: 32 in the example above.
                if (CanMinimize(group, deviceCapabilities, minPulsers, maxPulsers, minReceivers, maxReceivers, existingSettings))
                {
                    throw new FmcQuantityException();
                }

                // Builds the contiguous span from lowest to highest, so any gap between groups is
                // filled in.
                IEnumerable<uint> pulsers = Enumerable.Range((int)maxPulsers, (int)(minPulsers - maxPulsers + 1)).Select(i => (uint)i);

                existingSettings.PulsersWithoutSparse.Swap(pulsers);

                // When sparse is applied, Pulsers keeps its own selection and only the unsparsed
                // list is widened.
                if (!existingSettings.IsSparseApplied)
                    existingSettings.Pulsers.Swap(pulsers);

                IEnumerable<uint> receivers = Enumerable.Range((int)maxReceivers, (int)(minReceivers - maxReceivers + 1)).Select(i => (uint)i);

                existingSettings.Receivers.Swap(receivers);

                // The group now shares the single kept settings object, so later changes to it
                // reach every merged group.
                group.FullMatrixCaptureSettings = existingSettings;
            }
            else
            {
                // First group: its own settings become the reference that later groups merge into.
                IFullMatrixCaptureSettings fmcSettings = group.FullMatrixCaptureSettings;

                fmcSettings.PulsersWithoutSparse.Swap(group.Pulsers);

                if (!fmcSettings.IsSparseApplied)
                    fmcSettings.Pulsers.Swap(group.Pulsers);

                fmcSettings.Receivers.Swap(group.Receivers);

                settingsCollection.Add(fmcSettings.ID, fmcSettings);
            }
        }

        private static bool CanMinimize(ITotalFocusingMethodContextGroup group, DeviceCapabilities deviceCapabilities, long maxPulsers, long minPulsers, long maxReceivers, long minReceivers, IFullMatrixCaptureSettings fmcSettings)
        {
            long combinedPulsers = maxPulsers - minPulsers + 1;
            long combinedReceivers = maxReceivers - minReceivers + 1;

            // True when the probe assembly, pulse width or pulser frequency differs from the
            // group's own settings.
            bool differentSettings = !(fmcSettings.ProbeAssemblyIdentifier.Equals(group.FullMatrixCaptureSettings.ProbeAssemblyIdentifier) &&
                fmcSettings.PulseWidth.Value.Equals(group.FullMatrixCaptureSettings.PulseWidth.Value) &&
                fmcSettings.PulserFrequency.Value.Equals(group.FullMatrixCaptureSettings.PulserFrequency.Value));

            // True means the merge is refused. The cause is either differing settings or a pulser
            // or receiver count outside the inclusive device bounds.
            return (differentSettings || combinedPulsers < deviceCapabilities.FullMatrixCaptureCapabilities.PulserQuantityInterval.LowerBoundary ||
                combinedPulsers > deviceCapabilities.FullMatrixCaptureCapabilities.PulserQuantityInterval.UpperBoundary || combinedReceivers < deviceCapabilities.FullMatrixCaptureCapabilities.ReceiverQuantityInterval.LowerBoundary ||
                combinedReceivers > deviceCapabilities.FullMatrixCaptureCapabilities.ReceiverQuantityInterval.UpperBoundary);
        }
    }
}
