/*
 * Exposes the business patch of a data area with playback as a model patch. Every axis property,
 * both events and the business accessors read `_dataArea.Patch` again on each access and forward
 * to it, so this object keeps no axis state of its own. Default patch values are set through the
 * data area itself rather than through the patch.
 */
using System;
using Minoza.BusinessCore;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.Specimen;

namespace Minoza.Model.Inspection
{
   internal sealed class GlobalPatch : Patch, IInternalGlobalPatch
   {
      /// <summary>
      /// The same object is handed to the base constructor, and every forwarding member below goes
      /// through it.
      /// </summary>
      private readonly IDataAreaWithPlayback _dataArea;

      /// <summary>
      /// Handlers are attached to and detached from the business patch, so that patch, not this
      /// wrapper, holds the subscriptions.
      /// </summary>
      public event Action AxisReferenceChanged
      {
         add
         {
            _dataArea.Patch.AxisReferenceChanged += value;
         }
         remove
         {
            _dataArea.Patch.AxisReferenceChanged -= value;
         }
      }

      public event Action IsScanAxisHorizontalChanged
      {
         add
         {
            _dataArea.Patch.IsScanAxisHorizontalChanged += value;
         }
         remove
         {
            _dataArea.Patch.IsScanAxisHorizontalChanged -= value;
         }
      }

      /// <summary>
      /// The bounds are read-only here, as is AxisReferenceAngle; only the names, the two
      /// references and the scan-axis orientation can be set through this wrapper.
      /// </summary>
      public double MinimumAxisReference => _dataArea.Patch.MinimumAxisReference;
      public double MaximumAxisReference => _dataArea.Patch.MaximumAxisReference;

      public string PrimaryAxisName
      {
         get
         {
            return _dataArea.Patch.PrimaryAxisName;
         }
         set
         {
            _dataArea.Patch.PrimaryAxisName = value;
         }
      }

      public string SecondaryAxisName
      {
         get
         {
            return _dataArea.Patch.SecondaryAxisName;
         }
         set
         {
            _dataArea.Patch.SecondaryAxisName = value;
         }
      }

      public double PrimaryAxisReference
      {
         get
         {
            return _dataArea.Patch.PrimaryAxisReference;
         }
         set
         {
            _dataArea.Patch.PrimaryAxisReference = value;
         }
      }

      public double SecondaryAxisReference
      {
         get
         {
            return _dataArea.Patch.SecondaryAxisReference;
         }
         set
         {
            _dataArea.Patch.SecondaryAxisReference = value;
         }
      }

      public double AxisReferenceAngle => _dataArea.Patch.AxisReferenceAngle;
      public bool IsScanAxisHorizontal
      {
         get
         {
            return _dataArea.Patch.IsScanAxisHorizontal;
         }
         set
         {
            _dataArea.Patch.IsScanAxisHorizontal = value;
         }
      }

      public BusinessCore.DataArea.IPatch BusinessPatch => _dataArea.Patch;

      public IDataAreaWithPlayback BusinessDataAreaWithPlayback => _dataArea;

      public GlobalPatch(IDataAreaWithPlayback dataArea) : base(dataArea)
      {
         _dataArea = dataArea;
      }

      /// <summary>
      /// Delegates to the data area rather than to its patch, passing the specimen and inspection
      /// type through unchanged.
      /// </summary>
      internal void SetPatchDefaultValues(ISpecimen specimen, InspectionType type)
      {
         _dataArea.SetPatchDefaultValues(specimen, type);
      }
   }
}
