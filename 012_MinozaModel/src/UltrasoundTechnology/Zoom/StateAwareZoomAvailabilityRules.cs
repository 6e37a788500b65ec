/*
 * Answers whether an axis type or palette type may be zoomed in the application's current state.
 * Both tables are built once per instance, while the state is read through the accessor on every
 * call, so answers follow state changes without rebuilding anything.
 */
namespace Minoza.Model.UltrasoundTechnology.Zoom
{
   using System;
   using System.Collections.Generic;
   using System.Linq;

   using Minoza.Model.Data;
   using Minoza.Model.Display.Palette;
   using Minoza.Model.Tool;

   internal sealed class StateAwareZoomAvailabilityRules : IZoomAvailabilityRules
   {
      private readonly Func<State> _currentStateAccessor;
      /// <summary>
      /// Keyed by state; a state with no entry means nothing is zoomable in it.
      /// </summary>
      private readonly IReadOnlyDictionary<State, ICollection<AxisType>> _zoomableAxisTypes = GetZoomableAxisTypes();
      private readonly IReadOnlyDictionary<State, ICollection<PaletteType>> _zoomablePaletteTypes = GetZoomablePaletteTypes();

      public StateAwareZoomAvailabilityRules(Func<State> currentStateAccessor)
      {
         _currentStateAccessor = currentStateAccessor;
      }

      public bool IsAvailable(AxisType axisType)
      {
         var currentState = _currentStateAccessor();
         // TryGetValue short-circuits, so a state missing from the table gives false before the
         // collection is searched.
         return _zoomableAxisTypes.TryGetValue(currentState, out var availableZooms) && availableZooms.Contains(axisType);
      }

      public bool IsAvailable(PaletteType paletteType)
      {
         var currentState = _currentStateAccessor();
         return _zoomablePaletteTypes.TryGetValue(currentState, out var availableZooms) && availableZooms.Contains(paletteType);
      }

      private static IReadOnlyDictionary<State, ICollection<AxisType>> GetZoomableAxisTypes()
      {
         // Acquisition passes VolumetricDepth to GetAllValuesBut in addition to the two scan-plan
         // volumetric axes passed for Setup. Analysis allows only the six listed axes.
         var zoomableAxisTypes = new Dictionary<State, ICollection<AxisType>>()
         {
            [State.Setup] = EnumUtils.GetAllValuesBut(AxisType.ScanPlanVolumetricDepth, AxisType.ScanPlanVolumetricIndex),
            [State.Acquisition] = EnumUtils.GetAllValuesBut(AxisType.ScanPlanVolumetricIndex, AxisType.ScanPlanVolumetricDepth, AxisType.VolumetricDepth),
            [State.Analysis] =
               new List<AxisType>()
               {
                  AxisType.Scan, AxisType.Index, AxisType.Ultrasound, AxisType.Amplitude, AxisType.VolumetricScan, AxisType.VolumetricIndex
               }
         };

         return zoomableAxisTypes;
      }

      private static IReadOnlyDictionary<State, ICollection<PaletteType>> GetZoomablePaletteTypes()
      {
         // Analysis has no palette entry, so IsAvailable returns false for every palette type in
         // that state.
         var zoomablePaletteType = new Dictionary<State, ICollection<PaletteType>>()
         {
            [State.Setup] = EnumUtils.GetAllValues<PaletteType>(),
            [State.Acquisition] = EnumUtils.GetAllValues<PaletteType>()
         };

         return zoomablePaletteType;
      }
   }
}
