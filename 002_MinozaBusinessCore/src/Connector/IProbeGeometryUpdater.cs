/*
 * Internal request to update wedge geometry for the side chosen by isReceiver.
 */
namespace Minoza.BusinessCore.Connector
{
	internal interface IProbeGeometryUpdater
	{
		void UpdateWedgeGeometry( bool isReceiver );
	}
}
