/*
 * Adapts a business-layer total-focusing-method zone of influence for display. It forwards the
 * zone's change notification as a standard event whose sender is this adapter. Positions in the
 * grid are converted from meters to the current distance unit. Amplitudes are passed through
 * unchanged. A null business zone is accepted; IsValid reports whether one exists.
 */
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Tool;
using System;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    internal sealed class ZoneOfInfluence : IZoneOfInfluence
    {
        public ZoneOfInfluence(ITotalFocusingMethodZoneOfInfluence businessZone)
        {
            _businessZone = businessZone;
            // The event hookup is skipped for a null zone. Every other member reads the zone
            // directly, so callers check IsValid first.
            if (_businessZone != null)
            {
                _businessZone.ZoneOfInfluenceChanged += () =>
                    {
                        Changed?.Invoke(this, EventArgs.Empty);
                    };
            }
        }

        public event EventHandler Changed;

        public float MinAmplitude
        {
            get { return (float)_businessZone.AmplitudeAxis.Start; }
        }

        public float AmplitudeRange
        {
            get { return (float)_businessZone.AmplitudeAxis.Range; }
        }

        /// <summary>
        /// Rows are the first dimension of the positions array and columns the second. The index
        /// arguments of the position getters follow the same order.
        /// </summary>
        public int RowCount
        {
            get { return _businessZone.Positions.GetLength(0); }
        }

        public int ColumnCount
        {
            get { return _businessZone.Positions.GetLength(1); }
        }

        public double SensitivityIndex
        {
            get { return _businessZone.SensitivityIndex; }
        }

        public bool NeedToRefresh
        {
            get { return _businessZone.NeedToRefresh; }
            set { _businessZone.NeedToRefresh = value; }
        }

        public bool IsValid
        {
            get { return _businessZone != null; }
        }

        public float GetPositionX(int rowIndex, int columnIndex)
        {
            return UnitUtils.Convert(_businessZone.Positions[rowIndex, columnIndex].Index, UnitType.Meter, Units.Instance.DistanceUnitType.Value);
        }

        public float GetPositionY(int rowIndex, int columnIndex)
        {
            // Depth is negated so that greater depth points downward. For example, a depth of 0.02
            // m with millimeters selected gives -20.
            return UnitUtils.Convert(_businessZone.Positions[rowIndex, columnIndex].Depth, UnitType.Meter, Units.Instance.DistanceUnitType.Value) * -1.0f;
        }

        public float GetPositionZ(int rowIndex, int columnIndex)
        {
            return UnitUtils.Convert(_businessZone.Positions[rowIndex, columnIndex].Scan, UnitType.Meter, Units.Instance.DistanceUnitType.Value);
        }

        public double GetAmplitude(int rowIndex, int columnIndex)
        {
            // Amplitudes are returned as stored, without any unit conversion.
            return _businessZone.Amplitudes[rowIndex, columnIndex];
        }

        private readonly ITotalFocusingMethodZoneOfInfluence _businessZone;
    }
}
