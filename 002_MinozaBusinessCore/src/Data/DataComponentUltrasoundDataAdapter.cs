/*
 * Exposes configuration number, cycle id and published timestamps through the business
 * IUltrasoundData interface by reading them from a wrapped source on every property access, so
 * nothing is cached and values follow the source. The first adapter wraps a data-component source
 * and reports the StoppingAcquisition member of that source's configuration number; the second
 * forwards all three values unchanged from another business IUltrasoundData.
 */
using Minoza.DataComponent;
using System;

using FoundationTimeStamps = UltrasoundFoundation.Data.TimeStamps;
using static BaseUtil.Net.Extensions.Extensions;

namespace Minoza.BusinessCore.Data
{
    class DataComponentUltrasoundDataAdapter : IUltrasoundData
    {
        // Attributes
        protected Minoza.DataComponent.IUltrasoundData _sourceUltrasoundData;

        // Properties
        public ulong ConfigurationNumber { get => _sourceUltrasoundData.ConfigurationNumber.StoppingAcquisition; }

        public ulong CycleID { get => _sourceUltrasoundData.CycleID; }

        public FoundationTimeStamps PublishedTimeStamps { get => _sourceUltrasoundData.PublishedTimeStamps; }

        // Constructor
        public DataComponentUltrasoundDataAdapter(Minoza.DataComponent.IUltrasoundData sourceUltrasoundData)
        {
            sourceUltrasoundData.ThrowIfNull(nameof(sourceUltrasoundData));
            _sourceUltrasoundData = sourceUltrasoundData;
        }
    }

    /// <summary>
    /// <see cref="StubUltrasoundData" /> with an attribute of type <see cref="IUltrasoundData"/> to Delegate all informations.
    /// </summary>
    public class DelegatedDataComponentUltrasoundData : IUltrasoundData
    {
        // Attributes
        readonly IUltrasoundData _sourceUltrasoundData;

        // Constructor
        public DelegatedDataComponentUltrasoundData(IUltrasoundData sourceUltrasoundData)
        {
            sourceUltrasoundData.ThrowIfNull();
            // The source goes into a readonly field, so the wrapped instance cannot be swapped
            // after construction, unlike the first adapter's protected field.
            _sourceUltrasoundData = sourceUltrasoundData;
        }

        // Properties
        public ulong ConfigurationNumber { get => _sourceUltrasoundData.ConfigurationNumber; }

        public ulong CycleID { get => _sourceUltrasoundData.CycleID; }

        public FoundationTimeStamps PublishedTimeStamps { get => _sourceUltrasoundData.PublishedTimeStamps; }
    }
}
