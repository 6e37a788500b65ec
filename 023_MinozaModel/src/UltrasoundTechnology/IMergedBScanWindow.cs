/*
 * Extends the context range with enabled and available states and their events; IsEnabled is
 * settable, while IsAvailable is read-only.
 */
using System;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology.Calibration;

namespace Minoza.Model.UltrasoundTechnology {
    public interface IMergedBScanWindow : IContextRange {
        event Action<bool> IsEnabledChanged;
        event Action<bool> IsAvailableChanged;

        bool IsEnabled { get; set; }
        bool IsAvailable { get; }

        void OnInspectionTypeChanged();
    }
}
