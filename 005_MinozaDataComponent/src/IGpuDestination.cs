/*
 * GPU-side destination initialized from buffer descriptors, which receives bunches of buffer data
 * through Write. It clears data, resets scrolling or updates views by group and data-type mask. It
 * also exposes layout control and raises AmplitudeMultiplierChanged.
 */
using BaseUtil.Net;
using Minoza.DataComponent.Diagnostic;
using Minoza.DataComponent.GpuBuffer;
using System.Collections.Generic;

namespace Minoza.DataComponent
{
   public interface IGpuDestination : IDataDestination, IPipelineSchematics, ICvsTimingsProvider
   {
      void Initialize ( GpuBufferDescriptors descriptors, bool scrolling );

      /// <param name="modelGroupIds">Unique per-group identifier</param>
      /// <param name="dataTypeMask">Data type of scan data (e.g A-scan, B-scan...)</param>
      void Clear ( IReadOnlyList<uint> modelGroupIds, GpuDataType dataTypeMask );
      /// <summary>
      /// Masks combine GpuDataType flags; for example, HistoricalData covers every B-scan, C-scan
      /// and TFM top and side type at once.
      /// </summary>
      void ClearAll ( GpuDataType dataTypeMask );
      void ClearAndResetAll ();

      void Write ( IGpuBufferHeader bunchInfo, IGpuBufferData gpuBufferToTransfert );
      void ResetScrolling ( GpuDataType resetScrollingDataMask );
      void UpdateSscan ( uint groupIdentifier );
      void DeactivateLayout ();
      void HideLayout ();
      event System.EventHandler<AmplitudeMultiplierEventArgs> AmplitudeMultiplierChanged;

      /// <summary>
      /// Update all LayoutConfigurations for all Scans.
      /// </summary>
      void UpdateConfigurationForAllScans ();
   }
}
