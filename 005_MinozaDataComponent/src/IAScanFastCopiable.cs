/*
 * Bulk copy of status, amplitude, absolute-position and relative-position samples into caller
 * arrays. Each kind can be copied whole from a destination offset, or as a slice given by a source
 * offset, destination offset and quantity; every method returns an int.
 */
using UltrasoundFoundation.Data;

namespace Minoza.DataComponent
{
   public interface IAScanFastCopiable
   {
      int CopyToStatus ( Status[] destination, int destinationOffset );
      int CopyToStatus ( int sourceOffset, Status[] destination, int destinationOffset, int quantity );

      int CopyToAmplitudes ( float[] destination, int destinationOffset );
      int CopyToAmplitudes ( int sourceOffset, float[] destination, int destinationOffset, int quantity );

      int CopyToAbsolutePositions ( float[] destination, int destinationOffset );
      int CopyToAbsolutePositions ( int sourceOffset, float[] destination, int destinationOffset, int quantity );

      int CopyToRelativePositions ( float[] destination, int destinationOffset );
      int CopyToRelativePositions ( int sourceOffset, float[] destination, int destinationOffset, int quantity );
   }
}
