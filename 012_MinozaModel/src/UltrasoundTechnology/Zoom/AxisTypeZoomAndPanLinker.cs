/*
 * Keeps the zoom and pan of one axis type in step across several zoom sets by registering each
 * set's zoom-pan for that axis with a shared linker, which LinkedZoomPan exposes. Add checks the
 * set and synchronises it before registering. Remove, Clear and Dispose pass straight to the
 * linker.
 */
namespace Minoza.Model.UltrasoundTechnology.Zoom
{
   using System;

   using BaseUtil.Net.Extensions;

   using Minoza.Model.Data;

   internal sealed class AxisTypeZoomAndPanLinker : IAxisTypeZoomAndPanLinker
   {
      private readonly AxisType _axisTypeToLink;
      private readonly IZoomPanLinker _linker;

      public IZoomPan LinkedZoomPan => _linker;

      public AxisTypeZoomAndPanLinker(AxisType axisTypeToLink, IZoomPanLinker linker)
      {
         linker.ThrowIfNull(nameof(linker));

         _axisTypeToLink = axisTypeToLink;
         _linker = linker;
      }

      public void Add(IZooms zooms)
      {
         this.EnsureCanLink(zooms);

         var zoomPan = zooms.GetZoomPan(_axisTypeToLink);
         SynchronizeIfNeeded(zoomPan);
         _linker.Add(zoomPan);
      }

      public void Remove(IZooms zooms)
      {
         var zoomPan = zooms.GetZoomPan(_axisTypeToLink);
         _linker.Remove(zoomPan);
      }

      public void Clear() => _linker.Clear();

      public void Dispose() => _linker.Dispose();

      private void EnsureCanLink(IZooms zooms)
      {
         zooms.ThrowIfNull(nameof(zooms));

         if (zooms.GetZoomPan(_axisTypeToLink) == null)
         {
            throw new ArgumentException($"Received {typeof(IZooms).Name} does not contains {typeof(IZoomPan).Name} definition for {_axisTypeToLink} type.");
         }
      }

      private void SynchronizeIfNeeded(IZoomPan zoomPan)
      {
         // The first zoom-pan added keeps its own values, and those become the linked state.
         if (_linker.IsEmpty)
         {
            return;
         }

         if (zoomPan.Equals(_linker))
         {
            return;
         }

         // A later zoom-pan takes on the linker's current state, so joining never changes the
         // others.
         zoomPan.CopyFrom(_linker);
      }
   }
}
