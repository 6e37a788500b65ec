/*
 * A display axis that exposes its reference axis, internal zoom and element collection and can set
 * a ruler color; InternalZoom is redeclared with new.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.Layout.Axes
{
    internal interface IInternalDisplayAxis : IDisplayAxis, IDisposable
    {
        IInternalAxis InternalReferenceAxis { get; }

        new IInternalAxisZoom InternalZoom { get; }

        IInternalDisplayAxisElementCollection InternalElements { get; }

        void SetRulerColor(Color color);
    }
}
