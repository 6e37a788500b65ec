using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.Programming.Offline
{
    /// <summary>
    /// Offline total focusing method settings: every setter but the elementary A-scan window's is a
    /// no-op and every getter returns an empty or zero value, so callers can run without an instrument.
    /// </summary>
    class TotalFocusingMethodConfiguration : IDataLayerTotalFocusingMethodConfiguration
    {
        /// <summary>
        /// The elementary A-scan start and length last programmed, in nanoseconds.
        /// </summary>
        internal double ElementaryAScanStart { get; private set; }
        internal double ElementaryAScanLength { get; private set; }

        public void InitializeContextConverter(IContextIdConverter contextIdConverter)
        {
        }
        public void ResetContexts()
        {
        }
        public void CreateFullMatrixCaptures()
        {
        }
        public void SetFullMatrixCaptureProgrammingParameters(List<byte> pulsers, List<byte> receivers, 
            byte elementaryAScanDecimationFactor, double elementaryAScanStart, 
            double elementaryAScanLength, ushort inputGain, double pulseWidth, bool tfmMethod, 
            FmcMode fmcMode, IReadOnlyList<IReadOnlyList<double>> vsaDelays, IVsaFiringLaw vsaFiringLaw)
        {
            ElementaryAScanStart = elementaryAScanStart;
            ElementaryAScanLength = elementaryAScanLength;
        }
        public void AddTotalFocusingMethodColumn(uint columnID, HALServiceGatewayBridge.TotalFocusingMethodColumn hsgBridgeColumn)
        {
        }

        public void ApplyTotalFocusingMethodColumns(List<uint> columnIDs)
        {
        }

        public void SetPulserVoltageForFullMatrixCapture(double voltage)
        {
        }

        public void SetGain(GroupIdentifier groupIdentifier, double gain)
        {
        }
        public void SetTcgGainMap(List<uint> columnIDs, List<float[]> gainMap)
        {
        }
        /// <summary>
        /// A new empty list each call; none of the column ids are looked up.
        /// </summary>
        public List<float[]> GetTcgGainMap(List<uint> columnIDs)
        {
            return new List<float[]>();
        }
        /// <summary>
        /// Always 0, regardless of any earlier SetFilterId call.
        /// </summary>
        public ushort GetFilterId()
        {
            return 0;
        }

        public void SetFilterId(ushort filterId)
        {
        }
    }
}
