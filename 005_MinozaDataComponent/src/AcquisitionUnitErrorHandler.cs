/*
 * Callback signature reporting an acquisition unit together with the error code it raised.
 */
namespace Minoza.DataComponent
{
   public delegate void AcquisitionUnitErrorHandler ( IAcquisitionUnit acquisitionUnit, AcquisitionUnitErrorCode error );
}
