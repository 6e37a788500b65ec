/*
 * Describes a gate's placement both as ratios of the ultrasound and amplitude axes and as absolute
 * start, width and threshold, along with enabled, editing and synchronization state.
 */
using Minoza.Model.UltrasoundTechnology;
using System;

namespace Minoza.Model.Layout.Data
{
    public interface IGate
    {
        int Id { get; }

        Double RatioOfUltrasoundAxisStart { get; }
        Double RatioOfUltrasoundAxisWidth { get; }
        Double RatioOfAmplitudeAxisThreshold { get; }
        Double AbsoluteStart { get; }
        Double AbsoluteWidth { get; }
        Double AbsoluteThreshold { get; }

        bool IsEnabled { get; }
        bool IsEditing { get; }
        bool IsSynchronized { get; }
        AScanSynchronizationType AscanSynchronizationType { get; }
        bool IsUpdatedFromDataCycle { get; }
    }
}
