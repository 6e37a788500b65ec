using System;
using BaseUtil.Net.Data;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.DataArea
{
	/// <summary>
	/// Represents a contiguous set of inspection data from which the 
	/// source is grouped by an axis defining cycles, and the other axis 
	/// resulting from the source data subdivision. The Inspection Type 
	/// defines which context (or contexts) contributes to the cell values.
	/// Contexts that do not contribute will show up as porosity, using the 
	/// index resolution rule to identify how.
	/// </summary>
	public interface IPatch
	{
		#region Events
		/// <summary>
		/// Notifies when the axis reference changes.
		/// </summary>
		event Action AxisReferenceChanged;

		/// <summary>
		/// Notifies when primary axis name is changed.
		/// </summary>
		event Action PrimaryAxisNameChanged;
		
		/// <summary>
		/// Notifies when secondary axis name is changed.
		/// </summary>
		event Action SecondaryAxisNameChanged;
		/// <summary>
		/// Raised when IsScanAxisHorizontal changes. When the flag is true the scan axis is
		/// horizontal, otherwise vertical, so views that place ScanAxis and IndexAxis must lay them
		/// out again. Like the other events here it is a plain Action carrying no data; read the
		/// property to get the new value.
		/// </summary>
		event Action IsScanAxisHorizontalChanged;
		#endregion
		#region Properties
		/// <summary>
		/// Primary axis name.
		/// Primary is used in overview and scan set ups screens.
		/// </summary>
		string PrimaryAxisName { get; set; }

		/// <summary>
		/// Secondary axis name .
		/// Secondary is used in scan set up screens.
		/// </summary>
		string SecondaryAxisName { get; set; }

		/// <summary>
		/// Axis minimal reference.
		/// </summary>
		double MinimumAxisReference { get; }

		/// <summary>
		/// Axis maximal reference.
		/// </summary>
		double MaximumAxisReference { get; }

		/// <summary>
		/// Gets and sets the primary positional axis reference.
		/// </summary>
		double PrimaryAxisReference { get; set; }

		/// <summary>
		/// Gets and sets the secondary positional axis reference.
		/// </summary>
		double SecondaryAxisReference { get; set; }

		/// <summary>
		/// Gets the primary and secondary angle with respect to the axis orientation.
		/// </summary>
		double AxisReferenceAngle { get; }

		/// <summary>
		/// Scan axis horizontal flag. This informs if the scan axis is horizontal, otherwise it is vertical.
		/// </summary>
		bool IsScanAxisHorizontal { get; set; }

		/// <summary>
		/// Gets the axis step and reference points.
		/// </summary>
		IReadOnlyDiscreteAxis ScanAxis { get;}

		/// <summary>
		/// Gets the axis step and reference position.
		/// </summary>
		IReadOnlyDiscreteAxis IndexAxis { get; }
		#endregion
		/// <summary>
		/// Resizes the Scan and Index axis.
		/// </summary>
		/// <param name="scanQuantity">Scan axis quantity.</param>
		/// <param name="indexQuantity">Index axis quantity.</param>
		void ResizePatch( int scanQuantity , int indexQuantity );
	}
}
