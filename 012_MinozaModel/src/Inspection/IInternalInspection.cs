/*
 * Internal inspection state: scan and index positions as bounded doubles, a playback index
 * position, the encoding and the data area. It raises events when the playback index or the scan
 * encoder changes. It also offers commands for switching between analysis and acquisition, for
 * encoder handling and for applying a setup.
 */
using Minoza.BusinessCore;
using Minoza.BusinessCore.Mechanical;
using BusinessPatch = Minoza.BusinessCore.DataArea;
using BaseUtil.Net.Value;
using System;

namespace Minoza.Model.Inspection
{
    interface IInternalInspection : IInspection
    {
        event Action PlaybackIndexPositionPropertyChanged;

        event Action ScanEncoderChanged;

        IBoundedValue<double> DistanceScanPosition { get; }

        IBoundedValue<double> DistanceIndexPosition { get; }

        IInternalGlobalPatch InternalPatch { get; }

        IObservableValue<Int64> PlaybackIndexPosition { get; }

        IEncoding Encoding { get; }

        IDataArea DataArea { get; }

        void UpdateScanPositionSource();

        void ClearTemporaryEncoderData();

        void SetToAnalysisState();

        void SetToAcquisitionState();

        Boolean IsScanEncoderTime();

        void SetEncoderPositionsToLastKnownAcquisition();

        void Resume();

        void ApplySetup();

        void ResetToDefaultScanEnd();

        /// <summary>
        /// Try-style: the bool reports success, and the context comes out through the out
        /// parameter.
        /// </summary>
        Boolean GetFiringContext(out Int32 firingContext);

        void UpdateRasterIndexAxis();

        void UpdateIncrementsNumericProperties();

        /// <summary>
        /// Disable and Enable form a pair around context index synchronization.
        /// </summary>
        void DisableContextIndexSynchronization();

        void EnableContextIndexSynchronization();
    }
}
