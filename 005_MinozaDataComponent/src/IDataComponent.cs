/*
 * Top-level component that goes online or offline and tracks acquisition units and pipelines. It
 * builds pipelines from configuration trees and lets the GPU buffer allocator be changed. It
 * raises events for overflow, digital outputs, connection and unit changes.
 */
using System.Collections.Generic;

namespace Minoza.DataComponent
{
   public interface IDataComponent
   {
      event DataOverflowEventHandler DataOverflowed;
      event DigitalOutputEventHandler DigitalOutputStateChanged;
      event DataComponentChangedHandler Connected;
      event DataComponentChangedHandler Disconnected;
      event AcquisitionUnitChangedHandler AcquisitionUnitAdded;
      event AcquisitionUnitChangedHandler AcquisitionUnitRemoved;

      void Online ();
      void Offline ();

      /// <summary>
      /// A pipeline is built from one master tree, any number of child trees and a layout id.
      /// </summary>
      IPipeline CreatePipeline ( ConfigurationTree masterConfigTree, IEnumerable<ConfigurationTree> childConfigTrees, int pipelineLayoutId );

      DataComponentStatus Status { get; }

      IEnumerable<IAcquisitionUnit> AcquisitionUnits { get; }
      IEnumerable<IPipeline> Pipelines { get; }
      void ChangeAllocator( IGpuBufferAllocator allocator );

      IDeveloperSettings DeveloperSettings { get; }
   }
}
