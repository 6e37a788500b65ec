/*
 * Lists which data types a pipeline of a given type keeps, held as a set so duplicates collapse.
 * Validate rejects an empty set, and GetDescription lists the kept types and the pipeline type.
 * Clone runs only on the owner thread and gives the copy its own set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
   public class DataTypeFilterConfiguration : IConfiguration<DataTypeFilterConfiguration>
   {
      private readonly ThreadIdWatcher _watcher;


      public enum DataTypes
      {
         AScan = 0x0,
         CScanPoint = 0x1,
         CScanData = 0x2,
         Encoder = 0x3,
         DigitalInput = 0x4,
      }

      /// <summary>
      /// The setter is private, yet any holder of this reference can still change the set through
      /// Add or Remove.
      /// </summary>
      public HashSet<DataTypes> DataTypesToKeep { get; private set; }
      public PipelineType PipelineType { get; }

      public DataTypeFilterConfiguration(PipelineType type, DataTypes[] dataTypesToKeep)
      {
         _watcher = new();
         PipelineType = type;
         // Duplicates in the array collapse: passing AScan, AScan, Encoder leaves a set of two
         // entries.
         DataTypesToKeep = new(dataTypesToKeep);
      }

      #region IDescriptable

      public ISerializableDescription GetDescription()
      {
         string TypeName = $"{nameof(DataTypeFilterConfiguration)}";

         // An empty set yields a bare description with no properties, so the pipeline type is left
         // out too.
         if (DataTypesToKeep.Count > 0)
         {
            Dictionary<string, IReadOnlyCollection<string>> properties = new()
            {
               { $"{nameof(DataTypesToKeep)}", DataTypesToKeep.Select((type) => $"{type:F}").ToArray() },
               { "Pipeline Type", new string[] { $"{PipelineType}" } }
            };
            return new SerializableDescription(TypeName, properties, null);
         }

         return new SerializableDescription(TypeName, null, null);
      }

      #endregion

      #region IConfiguration

      public void Validate()
      {
         if(DataTypesToKeep.Count <= 0)
         {
            throw new ArgumentException("DataFilterConfiguration has no data type to keep; it will remove everything");
         }
      }

      #endregion

      #region ICloneable

      public DataTypeFilterConfiguration Clone()
      {
         ValidateThread();
         DataTypeFilterConfiguration res = (MemberwiseClone() as DataTypeFilterConfiguration)!;
         // Replacing the set after MemberwiseClone keeps edits to the clone's filter from reaching
         // the original.
         res.DataTypesToKeep = new HashSet<DataTypes>(DataTypesToKeep);
         return res;
      }

      #endregion

      public override string ToString()
      {
         return GetDescription().ToString();
      }

      private void ValidateThread()
      {
         if(!_watcher.IsOwnedByCurrentThread(nameof(ValidateThread)))
         {
            throw new InvalidOperationException($"Caller thread must be the owner thread");
         }
      }
   }
}
