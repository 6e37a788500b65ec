/*
 * Callback signature receiving the acquisition unit that was added or removed.
 */
namespace Minoza.DataComponent
{
   public delegate void AcquisitionUnitChangedHandler ( IAcquisitionUnit acquisitionUnitChanged );
}
