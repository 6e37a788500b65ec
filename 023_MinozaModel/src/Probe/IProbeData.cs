/*
 * Describes one catalogue entry for a probe or wedge, addressed by a ProbeKey. It holds the
 * element type, single-element and phased array wedge and transducer parts, serie, model and
 * identifier properties, solids and element creation parameters. Changed tells handlers whether
 * the shape changed, and ProbeKeyChanged is a separate event.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe
{
    public interface IProbeData
    {
        bool IsReadOnly { get; }
        ProbeKey ProbeKey { get; }
        string LongName { get; }
        string ShortName { get; }

        /// <summary>
        /// The single-element and multi-element members below exist side by side, and ElementType
        /// tells which kind this entry is.
        /// </summary>
        IChoiceProperty<ProbeElementType> ElementType { get; }
        IValueProperty<bool> IsIntegratedWedge { get; }
        ISingleElementWedge SingleElementWedge { get; }
        IMultiElementWedge MultiElementWedge { get; }
        IMultiElementDualWedge MultiElementDualWedge { get; }

        ISingleElementTransducer SingleElementPulser { get; }
        ISingleElementTransducer SingleElementReceiver { get; }
        IMultiElementTransducer MultiElementTransducer { get; }
        IMultiElementTransducer MultiElementReceiver { get; }

        IChoiceProperty<TransducerOrientation> MultiElementTransducerOrientation { get; }

        IValueProperty<string> Serie { get; }
        IValueProperty<string> Model { get; }
        IValueProperty<string> UserDefinedIdentifier { get; }
        IValueProperty<bool> IsProbeKeyValid { get; }
        event Probe.ProbeChanged Changed;
        event System.Action ProbeKeyChanged;

        IProbeSolids ProbeSolids { get; }

        IElementCreationParameters ElementCreationParameters { get; }
        bool IsDefaultSerie();
        bool IsDefaultSerialNumber();
        bool IsDefaultModel();
        string GetDefaultSerie();
        /// <summary>
        /// Takes the unit system type from the Display namespace.
        /// </summary>
        void UpdateUnitSystem(Minoza.Model.Display.UnitSystem unitSystem);
    }
}
