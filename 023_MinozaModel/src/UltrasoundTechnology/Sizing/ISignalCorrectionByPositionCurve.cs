/*
 * A read-only observable list of sizing point editors, with a selectable current point and a
 * default flag.
 */
namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Presentation;

    public interface ISignalCorrectionByPositionCurve : IObservableReadOnlyList<ISizingPointEditor>
    {
        IChoiceProperty<ISizingPointEditor> CurrentSelection { get; }

        bool IsDefault { get; }
    }
}
