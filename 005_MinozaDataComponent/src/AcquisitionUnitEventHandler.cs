/*
 * Callback signature carrying the acquisition unit whose Connected or Disconnected event fired.
 */
namespace Minoza.DataComponent
{
   public delegate void AcquisitionUnitEventHandler ( IAcquisitionUnit acquisitionUnit );
}
