/*
 * Bulk copy contract that moves A-scan data into caller arrays in three channels: amplitudes,
 * positions and Status values.
 */
using System; // obsolete

namespace UltrasoundFoundation.Data
{
    [Obsolete("use class Minoza.DataComponent.IAScanFastCopiable")]        
    public interface IAScanFastCopiable<TAmplitude, TPosition>
        where TAmplitude : struct
        where TPosition : struct
    {
        /// <summary>
        /// Each channel has a whole-source overload and a range overload that adds a source offset
        /// and a quantity; what the int result means is left to implementers.
        /// </summary>
        int CopyToAmplitudes(TAmplitude[] destination, int destinationOffset);

        int CopyToAmplitudes(int sourceOffset, TAmplitude[] destination, int destinationOffset, int quantity);

        int CopyToPositions(TPosition[] destination, int destinationOffset);

        int CopyToPositions(int sourceOffset, TPosition[] destination, int destinationOffset, int quantity);

        int CopyToStatus(Status[] destination, int destinationOffset);

        int CopyToStatus(int sourceOffset, Status[] destination, int destinationOffset, int quantity);
    }
}
