/*
 * Mutable bundle of a target identifier, a zoom factor and a pan factor, consumed by the
 * ZoomCommand zoom-and-pan setters.
 */
namespace Minoza.Model.UltrasoundTechnology.Zoom
{
	internal struct ZoomPanCommandArguments
	{
		public ZoomPanIdentifier Identifier;
		public double ZoomFactor;
		public double PanFactor;

		public static ZoomPanCommandArguments Create(ZoomPanIdentifier identifier, double zoomFactor, double panFactor)
		{
			return new ZoomPanCommandArguments
			{
				Identifier = identifier,
				ZoomFactor = zoomFactor,
				PanFactor = panFactor
			};
		}
	}
}
