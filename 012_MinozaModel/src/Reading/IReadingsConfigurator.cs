/*
 * Reading selection for a group: active readings as nested observable lists, calls to set the
 * group, configure and update readings, plus a test-mode flag.
 */
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading
{
    internal interface IReadingsConfigurator : IReadingSelection
    {
        bool IsExecutingTests { get; set; }

        IObservableReadOnlyList<IObservableReadOnlyList<IInternalReading>> ActiveReadings { get; }

        void ConfigureCurrentReadings();

        void SetGroup(IInternalGroup group);

        void UpdateReadings();
    }
}
