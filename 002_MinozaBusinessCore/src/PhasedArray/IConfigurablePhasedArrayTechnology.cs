/*
 * Internal extension of the phased-array technology that exposes the configurable connectors and a
 * beam offsetter.
 */
using Minoza.BusinessCore.FocalLaws;
using System.Collections.Generic;

namespace Minoza.BusinessCore.PhasedArray
{
    interface IConfigurablePhasedArrayTechnology : IPhasedArrayTechnology
    {
        IReadOnlyCollection<IPhasedArrayConnector> ConfigurableConnectors { get; }

        IBeamOffsetter BeamOffsetter { get; }
    }
}
