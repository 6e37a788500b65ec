/*
 * Extends the public cursor into a disposable internal cursor that exposes its reference axis. It
 * also accepts a converter, a success colour and a state source for its label value.
 */
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Cursors;

namespace Minoza.Model.Layout.Overlays.Cursors
{
    internal interface IInternalCursor : ICursor, System.IDisposable
    {
        IAxis ReferenceAxis { get; }

        void SetLabelValueConverter (ILimitedValueConverter<double> converter, Color conversionSuccessColor,
                                     IReadOnlyValueProperty<bool> conversionStateSource);
    }
}
