/*
 * Disposable hardware acquisition unit that is connected and disconnected on demand. It reports
 * its status, raises connection and error events, and creates data sources.
 */
using System;

namespace Minoza.DataComponent
{
   public interface IAcquisitionUnit : IDisposable
   {
      event AcquisitionUnitEventHandler Connected;
      event AcquisitionUnitEventHandler Disconnected;
      event AcquisitionUnitErrorHandler ErrorOccured;

      string SerialNumber { get; }
      int DeviceId { get; }

      AcquisitionUnitStatus Status { get; }

      void Connect ();
      void Disconnect ();

      IAcquisitionUnitSource CreateDataSource();
   }
}
