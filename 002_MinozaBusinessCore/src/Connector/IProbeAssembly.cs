/*
 * Minimal probe assembly contract that exposes only an identifier.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Connector
{
	public interface IProbeAssembly
	{
		ProbeAssemblyIdentifier Identifier { get; }
	}
}
