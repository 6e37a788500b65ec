/*
 * Wraps an optional data source together with an encoder id map, and reports the source's own
 * description as its only child. Validate requires a source to be set, and Clone runs only on the
 * thread that _watcher accepts as owner.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
   public class DataSourceConfiguration : IConfiguration<DataSourceConfiguration>
   {
      protected readonly ThreadIdWatcher _watcher;

      #region properties
      public IDataSource? DataSource { get; set; }
      /// <summary>
      /// Each instance starts with its own map, but Clone copies only the reference, so a clone and
      /// its original share this map.
      /// </summary>
      public EncoderIdMapConfiguration EncoderIdMap { get; set; } = new EncoderIdMapConfiguration();
      #endregion

      public DataSourceConfiguration(IDataSource? dataSource = null)
      {
         _watcher = new();
         DataSource = dataSource;
      }

      #region ICloneable

      public DataSourceConfiguration Clone()
      {
         ValidateThread();
         return (MemberwiseClone() as DataSourceConfiguration)!;
      }

      #endregion

      #region IDescriptable

      /// <summary>
      /// With no source, the description carries neither properties nor children; the encoder map
      /// never appears in it.
      /// </summary>
      public virtual ISerializableDescription GetDescription()
      {
         if (DataSource == null)
         {
             return new SerializableDescription(nameof(DataSourceConfiguration), null, null);
         }
         else
         {
             ISerializableDescription containedObject = DataSource.GetDescription();
             List<ISerializableDescription> containedObjects = new List<ISerializableDescription>() { containedObject };
             return new SerializableDescription(nameof(DataSourceConfiguration), null, containedObjects);
         }
      }

      #endregion

      #region IConfiguration

      public virtual void Validate()
      {
         if (DataSource == null)
         {
            // A missing source is reported as a NullReferenceException naming DataSource, not as
            // an argument exception.
            throw new NullReferenceException(nameof(DataSource));
         }
      }

      #endregion

      public override string ToString()
      {
         return GetDescription().ToString();
      }

      /// <summary>
      /// Protected so derived configurations can apply the same owner-thread check before their own
      /// work.
      /// </summary>
      protected void ValidateThread()
      {
         if (!_watcher.IsOwnedByCurrentThread(nameof(ValidateThread)))
         {
            throw new InvalidOperationException($"Caller thread must be the owner thread");
         }
      }
   }
}
