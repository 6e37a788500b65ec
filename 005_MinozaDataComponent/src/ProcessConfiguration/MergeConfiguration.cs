/*
 * Configures merging data into one destination id: a position mode, the data types to merge, and a
 * fixed or automatic A-scan point count. The constructors chain into one that normalizes the point
 * count. The type list starts empty, so Validate fails until DataTypeToMerge is given a nonempty
 * list. Clone runs only on the owner thread and gives the copy its own list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
   public class MergeConfiguration : IConfiguration<MergeConfiguration>
   {
      private readonly ThreadIdWatcher _watcher;
      public enum PositionTypeEnum
      {
         AbsolutePosition,
         RelativePosition,
         AbsoluteAndRelativePosition,
      }
      /// <summary>
      /// AScan is the only value, so a valid merge list holds AScan one or more times.
      /// </summary>
      public enum DataTypes
      {
         AScan = 0x0,
      }
      public PositionTypeEnum PositionType { get; set; }

      public uint DestinationId { get; }
      private IList<DataTypes> _dataTypeToMerge;
      public IList<DataTypes> DataTypeToMerge
      {
         get { return _dataTypeToMerge; }
         // Assigning null or an empty list throws and leaves the previous list in place, because
         // the check runs before the field is written.
         set
         {
            ValidateDataTypes(value);
            _dataTypeToMerge = value;
         }
      }

      public bool AutoAllocateAScan { get; }
      public int AScanPointQuantity { get; }

      /// <summary>
      /// The shorter constructors fill in RelativePosition and a point count of -1, which means
      /// automatic allocation.
      /// </summary>
      public MergeConfiguration(uint destinationContextId) :
          this(destinationContextId, -1)
      {
      }

      public MergeConfiguration(uint destinationContextId, int ascanPointQuantity) :
          this(destinationContextId, PositionTypeEnum.RelativePosition, ascanPointQuantity)
      {
      }

      public MergeConfiguration(uint destinationContextId, PositionTypeEnum positionType) :
          this(destinationContextId, positionType, -1)
      {
      }

      public MergeConfiguration(uint destinationContextId, PositionTypeEnum positionType, int ascanPointQuantity)
      {
          _watcher = new();
         // A count of 0 or less, such as -1, becomes -1 with AutoAllocateAScan true; a count of
         // 256 is kept with auto allocation off.
         if (ascanPointQuantity <= 0)
         {
            AScanPointQuantity = -1;
            AutoAllocateAScan = true;
         }
         else
         {
            AScanPointQuantity = ascanPointQuantity;
            AutoAllocateAScan = false;
         }
         DestinationId = destinationContextId;
         PositionType = positionType;
          _dataTypeToMerge = new List<DataTypes>();
      }

      #region ICloneable

      public MergeConfiguration Clone()
      {
         ValidateThread();
         MergeConfiguration res = (MemberwiseClone() as MergeConfiguration)!;
         // Copying the list after MemberwiseClone keeps the clone and the original from sharing
         // one list.
         res._dataTypeToMerge =  new List<DataTypes>(DataTypeToMerge);
         return res;
      }

      #endregion

      #region IDescriptable

      public ISerializableDescription GetDescription()
      {
         string typeName = $"{nameof(MergeConfiguration)}";
         // PositionType is not part of this description, so two configurations that differ only in
         // position mode are described alike.
         var properties = new Dictionary<string, IReadOnlyCollection<string>>
         {
            {nameof(DestinationId), new string[] { $"{DestinationId}" }},
            {nameof(AScanPointQuantity), new string[] { $"{AScanPointQuantity}" }},
            {
               nameof(DataTypeToMerge), DataTypeToMerge.Select((type) => $"{type:F}").ToArray()}
         };
         return new SerializableDescription(typeName, properties, null);
      }

      #endregion

      #region IConfiguration

      public void Validate()
      {
         ValidateDataTypes(_dataTypeToMerge);
      }

      #endregion

      public override string ToString()
      {
         return GetDescription().ToString();
      }

      private static void ValidateDataTypes(ICollection<DataTypes> dataTypes)
      {
         if(dataTypes == null || dataTypes.Count == 0)
         {
            throw new ArgumentException($"No data type specified in merge configuration.");
         }
      }

      private void ValidateThread()
      {
         if (!_watcher.IsOwnedByCurrentThread(nameof(ValidateThread)))
         {
            throw new InvalidOperationException($"Caller thread must be the owner thread");
         }
      }
   }
}
