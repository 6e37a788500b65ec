/*
 * Wraps a discrete axis with a reset flag so the first value or axis appended after a reset
 * replaces the range instead of extending it. Reset collapses the range to zero and raises the
 * flag; ResizeRange and every CopyFrom overload lower it.
 */
using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;
using System;

namespace Minoza.BusinessCore.Data
{
	class ResetableAxis
	{
		#region Variables

		private readonly DiscreteAxis _axis;
		private bool _isReseted;

		#endregion // Variables

		#region Properties

		public DiscreteAxis Axis
		{
			get { return _axis;}
		}

		public double Start
		{
			get { return _axis.Start; }
		}

		public double End
		{
			get { return _axis.End; }
		}

		#endregion //Properties

		#region Constructor/Destructor
		public ResetableAxis(BaseUtil.Net.Unit.UnitType unit)
		{
			_isReseted = true;

			_axis = new DiscreteAxis(unit);
		}

		public ResetableAxis(ResetableAxis other)
		{
			_isReseted = other._isReseted;
			_axis = new DiscreteAxis(other._axis);
		}
		#endregion // Constructor/Destructor

		#region Methods
		public void Append(IReadOnlyAxis otherAxis)
		{
			if (_isReseted)
			{
				// The unit check happens only on this first append; later appends rely on the
				// axis's own Append.
				if (otherAxis.Unit != _axis.Unit)
				{
					throw new ArgumentException("Both axis must be of the same unit.");
				}
				_axis.ResizeEnd(otherAxis.Start, otherAxis.End);
				_isReseted = false;
			}
			else
			{
				_axis.Append(otherAxis);
			}
		}

		public void Append(double value)
		{
			if (_isReseted)
			{
				// A single value becomes both start and end, e.g. appending 3.5 after a reset
				// gives the range 3.5 to 3.5.
				_axis.ResizeEnd(value, value);
				_isReseted = false;
			}
			else
			{
				_axis.Append(value);
			}
		}

		public void ResizeRange(double start, double range)
		{
			_isReseted = false;
			_axis.ResizeRange(start, range);
		}

		public void CopyFrom(ResetableAxis other)
		{
			CopyFrom(other.Axis);
		}

		public void CopyFrom(IReadOnlyAxis other)
		{
			_isReseted = false;
			_axis.ResizeEnd(other.Start, other.End);
		}

		public void CopyFrom(Minoza.DataComponent.IAxis other)
		{
			_isReseted = false;
			_axis.ResizeEnd(other.Start, other.End);
		}

		public void Reset()
		{
			_isReseted = true;
			_axis.ResizeRange(0.0, 0.0);
		}

		public ResetableAxis Clone()
		{
			return new ResetableAxis(this);
		}
		#endregion // Methods
	}
}
