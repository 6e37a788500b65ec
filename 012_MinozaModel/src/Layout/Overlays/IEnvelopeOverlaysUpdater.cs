/*
 * Binds an envelope overlay list to a reference axis and an envelope scan configuration, and later
 * unbinds it.
 */
using BaseUtil.Net.Collections;

using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Overlays
{
    internal interface IEnvelopeOverlaysUpdater
    {
        void BindToConfiguration (IObservableList<EnvelopeOverlay> envelopeOverlays, IAxis referenceAxis,
                                  IEnvelopeScanConfiguration modelConfiguration);

        void UnbindFromConfiguration();
    }
}
