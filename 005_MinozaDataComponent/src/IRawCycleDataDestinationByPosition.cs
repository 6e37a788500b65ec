/*
 * Declares a disposable data destination that keeps raw cycle data by Position. Initialize takes a
 * raw cycle data instance, while GetPositionStatus, ReadAt and WriteAt each report a
 * PositionStatus for a position.
 */
using Minoza.DataComponent.Diagnostic;
using Minoza.DataComponent.RawData;
using System;

namespace Minoza.DataComponent
{
    public interface IRawCycleDataDestinationByPosition : IDataDestination, IDisposable, IDescriptable, IPipelineSchematics
    {
        bool Initialize(IRawCycleData rawCycleData);
        PositionStatus GetPositionStatus(Position position);
        PositionStatus ReadAt(Position position, out IRawCycleData rawCycleData);
        PositionStatus WriteAt(Position position, IRawCycleData rawCycleData);
        void Clear();
    }
}
