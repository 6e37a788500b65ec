using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration.Dac
{
	/// <summary>
	/// Used for moves, while IDacChangedReporter covers adds, removes and discards.
	/// </summary>
	public interface IPointMovedReporter
	{
		/// <summary>
		/// Updates the applied DAC after a DAC point is moved.
		/// </summary>
		/// <param name="movedPoint">Point that contains the move reference to validate its position</param>
		void OnPositionChanged(ISizingPointEditor movedPoint);
	}
}
