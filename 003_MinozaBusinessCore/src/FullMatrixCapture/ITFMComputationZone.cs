/*
 * Models the zone over which total focusing method data is computed. Scan, index and depth extents
 * are bounded values with steps and counts, and the minima and maxima also have volumetric
 * variants. A status reports the zone type, an error message and a partial index range. Zone info
 * objects describe parallel or cylindrical zones relative to the probe.
 */
using BaseUtil.Net.Data;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Data;
using Minoza.BusinessCore.Data;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    public interface ITotalFocusingMethodComputationZone
    {
        event ComputationZoneChanged ComputationZoneChanged;

        IBoundedValue<double> ScanOffset { get;  }

        IBoundedValue<double> IndexOffsetMinimum { get;  }

        IBoundedValue<double> VolumetricIndexOffsetMinimum { get; }

        IBoundedValue<double> IndexOffsetMaximum { get;  }

        IBoundedValue<double> VolumetricIndexOffsetMaximum { get; }

        /// <summary>
        /// Disabling and enabling internal events for the GUI are declared as a pair of calls.
        /// </summary>
        void DisableInternalEventsForGUI();

        void EnableInternalEventsForGUI(); 

        IBoundedValue<double> IndexOffsetStep { get;  }

        IBoundedValue<int> IndexOffsetCount { get; }

        IBoundedValue<double> DepthOffsetMinimum { get;  }

        IBoundedValue<double> VolumetricDepthOffsetMinimum { get; }

        IBoundedValue<double> DepthOffsetMaximum { get; }

        IBoundedValue<double> VolumetricDepthOffsetMaximum { get; }

        IBoundedValue<double> DepthOffsetStep { get;  }

        IBoundedValue<int> DepthOffsetCount { get;  }

        IBoundedValue<double> Step { get; }

        IComputationZoneStatus GetStatus();

        /// <summary>
        /// Takes a partial minimum and maximum index, the same pair a status exposes through
        /// PartialZoneMinIndex and PartialZoneMaxIndex.
        /// </summary>
        void Adjust(NumericValueData<double> partialZoneMinIndex, NumericValueData<double> partialZoneMaxIndex);

        ITfmZoneInfo GetParallelZoneRelativeToProbe( NumericValueData<double> indexOffset );

        /// <summary>
        /// Unlike the parallel variant, a cylindrical zone also takes an outer radius, which
        /// ITfmZoneInfo returns in OuterRadius.
        /// </summary>
        ITfmZoneInfo GetCylindricalZoneRelativeToProbe( NumericValueData<double> indexOffset,  NumericValueData<double> outerRadius );
        
        /// <summary>
        /// Takes a plain double rather than the NumericValueData wrapper used by the other zone
        /// queries.
        /// </summary>
        BoundingBox GetVolumetricBoundingBoxAtIndexOffset(double indexOffset);
    }

    /// <summary>
    /// Handlers receive no arguments, so they must read new values back from the zone.
    /// </summary>
    public delegate void ComputationZoneChanged();

    public interface IComputationZoneStatus
    {
        ZoneStatusType Type { get; }

        string ErrorMessage { get; }

        NumericValueData<double> PartialZoneMinIndex { get; }

        NumericValueData< double> PartialZoneMaxIndex { get; }
    }

    public interface ITfmZoneInfo
    {
        NumericValueData<double> OuterRadius { get;  }

        NumericValueData<double> ScanOffset { get;  }

        NumericValueData<double> IndexMinimum { get;  }

        NumericValueData<double> IndexMaximum { get; }

        NumericValueData<int> IndexCount { get; }

        NumericValueData<double> DepthMinimum { get; }

        NumericValueData<double> DepthMaximum { get; }

        NumericValueData<int> DepthCount { get; }
    }
}
