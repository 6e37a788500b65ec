/*
 * Implements the zoom command interface with methods that neither act nor hold state. A caller
 * given this object can issue any reset or set request, with any identifiers or factors, and
 * nothing changes.
 */
namespace Minoza.Model.UltrasoundTechnology.Zoom
{
   using System;
   using System.Collections.Generic;

   /// <summary>
   /// Having no fields, every instance behaves alike.
   /// </summary>
   internal class NullZoomCommand : IZoomCommand
   {
      public void ResetAllZoomAndPan()
      {
      }

      public void ResetAllDataZoomAndPan()
      {
      }

      public void ResetAllPaletteZoomAndPan()
      {
      }

      /// <summary>
      /// The identifiers sequence is never enumerated.
      /// </summary>
      public void ResetMultipleZoomAndPan(IEnumerable<ZoomPanIdentifier> identifiers)
      {
      }

      public void ResetZoomAndPan(ZoomPanIdentifier identifier)
      {
      }

      public void SetMultipleZoomAndPan(IEnumerable<ZoomPanCommandArguments> argumentsCollection)
      {
      }

      public void SetPan(ZoomPanIdentifier identifier, Double factor)
      {
      }

      public void SetZoom(ZoomPanIdentifier identifier, Double factor)
      {
      }

      public void SetZoomAndPan(ZoomPanIdentifier identifier, Double zoomFactor, Double panFactor)
      {
      }

      public void SetZoomAndPan(ZoomPanCommandArguments arguments)
      {
      }
   }
}
