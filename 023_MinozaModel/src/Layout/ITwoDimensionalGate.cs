using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// A gate drawn over a two-dimensional view.
    /// </summary>
    public interface ITwoDimensionalGate
    {
        GateID Id { get; }

        Color Color { get; }

        GateConfigurationType GateConfigurationType { get; }

        IChoiceProperty<GateSynchronizationType> GateSynchronizationType { get; }

        IAxis XAxis { get; }

        IAxis YAxis { get; }

        IValueProperty<bool> IsSelected { get; }

        IValueProperty<bool> IsVisible { get; }

        /// <summary>
        /// Whether the gate is drawn at the data cursor only.
        /// </summary>
        bool DisplayOnDataCursor { get; }

        /// <summary>
        /// The segments that draw the gate, in the view's axes.
        /// </summary>
        IObservableReadOnlyDictionary<int, TwoDimensionalSegment> Segments { get; }
    }
}
