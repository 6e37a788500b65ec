/*
 * Wraps another IUltrasoundData and forwards its configuration number, cycle id and published time
 * stamps. These are read from the source on every access, so they follow later changes there. The
 * constructor throws ArgumentNullException on null, so the forwarding getters always have a
 * source.
 */
using System;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Move this elsewhere if you need it.")]
    public class DelegatedUltrasoundData : IUltrasoundData
    {
        private readonly IUltrasoundData _sourceUltrasoundData;

        #region properties
        public ulong ConfigurationNumber { get { return _sourceUltrasoundData.ConfigurationNumber; } }
        public ulong CycleID { get { return _sourceUltrasoundData.CycleID; } }
        public TimeStamps PublishedTimeStamps { get { return _sourceUltrasoundData.PublishedTimeStamps; } }
        #endregion

        #region construction
        public DelegatedUltrasoundData(IUltrasoundData ultrasoundData)
        {
            if (ultrasoundData == null)
            {
                throw new ArgumentNullException();
            }

            _sourceUltrasoundData = ultrasoundData;
        }
        #endregion
    }
}
