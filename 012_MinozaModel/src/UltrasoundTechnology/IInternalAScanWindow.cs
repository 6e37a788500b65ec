/*
 * Internal A-scan window that exposes observable unit type and read-only state, plus its unit-type
 * settings. The model can switch the current context by id, apply a group setup or set the window
 * directly.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology
{
    using Minoza.Model.Setup;

    internal interface IInternalAScanWindow : IAScanWindow
    {
        IObservableValue<UnitType> UnitType { get; }
        IInternalUltrasoundUnitTypeSettings UltrasoundUnitTypeSettings { get; }
        
        IObservableValue<bool> IsReadOnly { get; }

        void UpdateCurrentContext(Int32 currentContextId);

        void ApplySetup(GroupSetup groupSetup);

        /// <summary>
        /// Start, range, scale factor and reference angle are set together in one call.
        /// </summary>
        void SetWindow(double start, double range, int scaleFactor, double referenceAngle);
    }
}
