/*
 * Editable sizing curve on top of the read-only curve. Points are inserted at an index with a
 * position and value, removed or cleared, and a setup is applied through a validator.
 */
using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Calibration
{
    public interface ISizingCurve : IReadOnlySizingCurve
    {
        IReadOnlyList<ISizingPoint> EditablePoints { get; }

        ISizingPoint InsertPoint(int pointIndex, double position, double value);

        /// <summary>
        /// When raiseChanged is false, RaiseChanged can be called separately to signal the change.
        /// </summary>
        bool RemovePoint(int pointIndex, bool raiseChanged);

        void Clear();

        void RaiseChanged();

        void ApplySetup(SizingCurveSetup setup, ISizingCurveValidator validator);
    }
}
