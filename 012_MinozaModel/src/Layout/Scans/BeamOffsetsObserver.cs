 /*
  * Relays scan-offset changes from every context of a phased-array group as one parameterless
  * BeamScanOffsetsChanged notification, and reads the group's current offsets on demand. The
  * constructor subscribes to each context's BeamPositioning. Dispose detaches the same handler
  * from the group's contexts and then drops the group reference.
  */
 using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value;
using Minoza.BusinessCore;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Scans
{
    internal class BeamOffsetsObserver : IDisposable
    {
        public Action BeamScanOffsetsChanged;

        public IReadOnlyList<int> CellScanOffsets
        {
            get
            {
                // Not cached: each read asks the group again.
                return _contextGroup.GetBeamScanOffsets();
            }
        }

        public BeamOffsetsObserver(IPhasedArrayConventionalContextGroup contextGroup)
        {
            contextGroup.ThrowIfNull(nameof(contextGroup));

            _contextGroup = contextGroup;

            foreach (var context in _contextGroup.Contexts)
            {
                context.BeamPositioning.ScanOffsetChanged += OnScanOffsetValueChanged;
            }

        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path has work, since the handlers are managed event
            // subscriptions.
            if (disposing == false)
                return;

            foreach (var context in _contextGroup.Contexts)
            {
                context.BeamPositioning.ScanOffsetChanged -= OnScanOffsetValueChanged;
            }

            _contextGroup = null;
        }

        private void OnScanOffsetValueChanged()
        {
            BeamScanOffsetsChanged?.Invoke();
        }

        private IPhasedArrayConventionalContextGroup _contextGroup;
    }
}
