/*
 * Builds a single-ray tracer for one connector. It pairs the connector's probe positioning from
 * the mechanical setup with its configured pulser probe and passes both to the line-segments
 * factory. The probe is looked up first among conventional connectors and then among phased-array
 * ones.
 */
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.UltrasoundTechnology;
using System;

namespace Minoza.BusinessCore.Mechanical
{
    class SingleRayTracerFactory:ISingleRayTracerFactory
    {
        readonly IConventionalTechnology _conventionalTechnology;
        readonly IPhasedArrayTechnology _phasedArrayTechnology;
        readonly IMechanical _mechanical;
        readonly LineSegmentsFactory _lineSegmentsFactory;

        public SingleRayTracerFactory(IMechanical mechanical, IConventionalTechnology conventionalTechnology, IPhasedArrayTechnology phasedArrayTechnology, LineSegmentsFactory lineSegmentsFactory)
        {
            _mechanical = mechanical;
            _conventionalTechnology = conventionalTechnology;
            _phasedArrayTechnology = phasedArrayTechnology;
            _lineSegmentsFactory = lineSegmentsFactory;
        }

        /// <summary>
        /// Positioning is fetched first, so a connector without positioning throws before any probe
        /// lookup. A connector found in neither technology passes a null probe on.
        /// </summary>
        public virtual ISingleRayTracer CreateSingleRayTracerFromPulserConnectorId(ConnectorIdentifier connectorIdentifier)
        {
            IProbePositioning probePositioning = GetProbePositioning(connectorIdentifier);
            IConventionalProbe probe = GetPulser(connectorIdentifier);

            return new SingleRayTracer(_lineSegmentsFactory.CreateGetSegmentsDelegate(probe, probePositioning));
        }

        private IConventionalProbe GetPulser(ConnectorIdentifier connectorIdentifier)
        {
            // Conventional connectors take precedence when an identifier appears in both
            // technologies.
            if (_conventionalTechnology.Connectors.ContainsKey(connectorIdentifier))
            {
                return _conventionalTechnology.Connectors[connectorIdentifier].ConfiguredProbePulser.Value;
            }

            IConventionalConnector conventionalConnector = _phasedArrayTechnology.GetConventionalConnector(connectorIdentifier);
            if (conventionalConnector != null)
            {
                return conventionalConnector.ConfiguredProbePulser.Value;
            }

            return null;
        }

        private IProbePositioning GetProbePositioning(ConnectorIdentifier connectorIdentifier)
        {
            IProbePositioning probePositioning;
            if (!_mechanical.TryGetProbePositioning(connectorIdentifier, false, out probePositioning))
            {
                // Thrown without a message, so callers see only the exception type.
                throw new InvalidOperationException();
            }
            return probePositioning;
        }
    }
}
