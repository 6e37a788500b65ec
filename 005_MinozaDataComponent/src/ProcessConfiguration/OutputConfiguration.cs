/*
 * Wraps the destination an output stage writes to, or none at all. Validate accepts a dead-end
 * output, a writable destination or a pipeline connection queue and rejects anything else.
 * GetDescription nests the destination's description unless the output is a dead end. Clone runs
 * only on the owner thread and makes a shallow copy.
 */
using System;
using WinUtil.Net.Threading;
using System.Xml.Serialization;

namespace Minoza.DataComponent.ProcessConfiguration
{
   public class OutputConfiguration : DataDestinationConfigurationBase, IConfiguration<OutputConfiguration>
   {
      protected readonly ThreadIdWatcher _watcher;

      [XmlIgnore]
      public override IDataDestination DataDestination { get; }

      /// <summary>
      /// This constructor refuses null, while the parameterless one below leaves DataDestination
      /// null.
      /// </summary>
      public OutputConfiguration(IDataDestination dataDestination)
      {
         _watcher = new();
         if (dataDestination is null)
         {
            throw new ArgumentNullException();
         }
         DataDestination = dataDestination;
      }

      public OutputConfiguration()
      {
         _watcher = new();
         DataDestination = null;
      }

      #region ICloneable

      public OutputConfiguration Clone()
      {
         ValidateThread();
         return (MemberwiseClone() as OutputConfiguration)!;
      }

      #endregion

      public override string ToString()
      {
         return GetDescription().ToString();
      }

      #region IDescriptable

      public ISerializableDescription GetDescription()
      {
         // GetType().Name gives the runtime type, so a derived class is described under its own
         // name.
         var typeName = GetType().Name;

         if (DeadEndOutput)
         {
            return new SerializableDescription(typeName, null, null);
         }
         else
         {
            ISerializableDescription containedObject = DataDestination.GetDescription();
            ISerializableDescription[] containedObjects = new ISerializableDescription[] { containedObject };
            return new SerializableDescription(typeName, null, containedObjects);
         }
      }

      #endregion

      #region IConfiguration

      public virtual void Validate()
      {
         if (DeadEndOutput)
         {
            return;
         }
         // The checks run in order, so a dead-end output passes before its destination is
         // examined; a null destination matches neither type test and reaches the throw.
         if (DataDestination is IWritableDataDestination)
         {
            return;
         }
         if (DataDestination is PipelineConnectionQueueConfiguration)
         {
            return;
         }
         throw new ArgumentException("Unknown output destination type.");
      }

      #endregion

      protected void ValidateThread()
      {
         if (!_watcher.IsOwnedByCurrentThread(nameof(ValidateThread)))
         {
            throw new InvalidOperationException($"Caller thread must be the owner thread");
         }
      }
   }
}
