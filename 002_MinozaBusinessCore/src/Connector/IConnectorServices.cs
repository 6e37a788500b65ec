/*
 * Internal lookup that returns the first context group for a given connector technology.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Connector
{
	internal interface IConnectorServices
	{
		IContextGroup GetFirstGroup( Technology connectorTechnology );
	}
}
