/*
 * One cycle's data: its status and source, per-axis patch position statuses, A-scans, C-scan
 * values and points, encoders, digital inputs, patch position and compatibility id.
 */
using System.Collections.Generic;

namespace Minoza.DataComponent
{
   public interface ICycleData : IUltrasoundData
   {
      CycleDataStatus Status { get; }
      CycleSourceType CycleSource { get; }
      IReadOnlyList<PositionStatus> PerAxisPatchPositionStatuses { get; }

      IAScanCollection AScans { get; }
      ICScanValueCycleCollection CScanValues { get; }
      ICScanPointCycleCollection CScanPoints { get; }
      IEncoderCollection Encoders { get; }
      IDigitalInputCollection DigitalInput { get; }

      IPosition PatchPosition { get; }         // Doesn't contains positions for unused axes
      /// <summary>
      /// Constants.InvalidCycleCompatibilityId, which is ulong.MaxValue, is the value that marks
      /// this id as invalid.
      /// </summary>
      ulong CompatibilityId { get; }
   }
}
