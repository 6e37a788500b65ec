/*
 * Asynchronous playback of everything, of one position or of a set of positions, each with
 * progress, cancellation and a long result. Running shows whether playback is active, and settings
 * are updated from a raw cycle and a patch dimension.
 */
using Minoza.DataComponent.RawData;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Minoza.DataComponent
{
   public interface IFilePlayerAsync
   {
      Task<long> PlayAllAsync ( IProgress<float> progress, CancellationToken cancel );
      Task<long> PlayAtAsync ( Position position, IProgress<float> progress, CancellationToken cancel );
      Task<long> PlayAsync ( IReadOnlyCollection<Position> positions, IProgress<float> progress, CancellationToken cancel );

      bool Running { get; }

      void UpdateConfiguration ( IRawCycleData rawCycle, PositionDimension patchDimension );
   }
}
