/*
 * Configures saving raw cycle data: which data types to save, where they go (a linear destination
 * or a raw cycle file), and file options, groups and an offset callback that are excluded from
 * XML. Both public constructors go through a private one that turns on async writes and selects
 * either every data type or none. Validate requires at least one type, GetDescription nests the
 * destination's description, and Clone runs only on the owner thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using Minoza.DataComponent.RawData;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
   public class RawCycleDataDestinationConfiguration : DataDestinationConfigurationBase, IConfiguration<RawCycleDataDestinationConfiguration>
   {
      public delegate void OverflowHandler();
      private readonly ThreadIdWatcher _watcher;

      public enum DataTypes
      {
         AScan = 0x0,
         CScan = 0x1,
         TotalFocusingMethodColumn = 0x02,
         Encoder = 0x3,
         DigitalInput = 0x04,
      }

      /// <summary>
      /// Only the reference is private to set; callers can still change the set's contents, and
      /// Clone shares this same set with its copy.
      /// </summary>
      public HashSet<DataTypes> DataTypesToSave { get; private set; }

      [XmlIgnore]
      public override IDataDestination DataDestination => RawCycleDataDataDestination;

      [XmlIgnore]
      public IRawCycleDataDestinationLinear? RawCycleDataDataDestination { get; set; }

      [XmlIgnore]
      public IRawCycleFile? RawCycleFile { get; set; }

      [XmlIgnore]
      public IReadOnlyList<Group>? Groups { get; set; }

      [XmlIgnore]
      public bool FileOptionDisableSave { get; set; }

      [XmlIgnore]
      public bool FileOptionWriteAsync { get; set; }

      /// <summary>
      /// Stays null unless assigned; nothing in this class calls it.
      /// </summary>
      [XmlIgnore]
      public Func<int, IReadOnlyList<int>>? GetPositionBeamScanOffsetByGroup { get; set;}

      private RawCycleDataDestinationConfiguration(bool enableAllDatas)
      {
         _watcher = new();
         FileOptionWriteAsync = true;
         if (enableAllDatas)
         {
            // With enableAllDatas, every member of DataTypes is added, five in all; without it the
            // set starts empty and Validate throws until types are added.
            DataTypesToSave = new HashSet<DataTypes>(Enum.GetValues(typeof(DataTypes)).Cast<DataTypes>());
         }
         else
         {
            DataTypesToSave = new HashSet<DataTypes>();
         }
      }

      /// <summary>
      /// Both public constructors default enableAllDatas to true, so a bare new
      /// RawCycleDataDestinationConfiguration() saves all five types and has no destination.
      /// </summary>
      public RawCycleDataDestinationConfiguration(IRawCycleDataDestinationLinear? dataDestination = null, bool enableAllDatas = true) : this(enableAllDatas)
      {
         RawCycleDataDataDestination = dataDestination;
      }

      public RawCycleDataDestinationConfiguration(IRawCycleFile rawCycleFile, bool enableAllDatas = true) : this(enableAllDatas)
      {
         RawCycleFile = rawCycleFile;
      }

      #region ICloneable

      public RawCycleDataDestinationConfiguration Clone()
      {
         ValidateThread();
         // MemberwiseClone is shallow, so the copy shares DataTypesToSave, the destination, the
         // file, the groups and _watcher with the original.
         return (MemberwiseClone() as RawCycleDataDestinationConfiguration)!;
      }

      #endregion

      public override string ToString()
      {
         return GetDescription().ToString();
      }

      #region IDescriptable

      public ISerializableDescription GetDescription()
      {
         string typeName = $"{nameof(RawCycleDataDestinationConfiguration)}";

         // With an empty set the description is bare and leaves out the write option and any
         // destination.
         if (DataTypesToSave.Count > 0)
         {
            Dictionary<string, IReadOnlyCollection<string>> properties = new()
            {
               {$"{nameof(DataTypesToSave)}",DataTypesToSave.Select((type) => $"{type:F}").ToArray()},
               {$"{nameof(FileOptionWriteAsync)}",new string[]{$"{FileOptionWriteAsync}"} }
            };

            ISerializableDescription? childDescription = null;

            // The linear destination takes priority; a raw cycle file only adds a child named
            // RawCycleFile with no details of its own.
            if (RawCycleDataDataDestination != null)
            {
               childDescription = RawCycleDataDataDestination.GetDescription();
            }
            else if (RawCycleFile != null)
            {
               childDescription = new SerializableDescription(nameof(RawCycleFile), null, null);
            }

            if (childDescription != null)
            {
               ISerializableDescription[] containedObjects = new ISerializableDescription[] { childDescription };
               return new SerializableDescription(typeName, properties, containedObjects);
            }
            else
            {
               return new SerializableDescription(typeName, properties, null);
            }
         }

         return new SerializableDescription(typeName, null, null);
      }

      #endregion

      #region IConfiguration

      public void Validate()
      {
         if (DataTypesToSave.Count == 0)
         {
            throw new ArgumentException("At least one DataType should be saved to file");
         }
      }

      #endregion

      private void ValidateThread()
      {
         if(!_watcher.IsOwnedByCurrentThread($"{nameof(ValidateThread)}"))
         {
            throw new InvalidOperationException($"Caller thread must be the owner thread");
         }
      }
   }
}
