namespace Minoza.Model.Reading.Accessor.Aws
{
    internal static class AwsReadingAccessorUtil
    {
        /// <summary>
        /// Get Status Ok/Invalid 
        /// </summary>
        /// <param name="status"></param>
        /// <param name="isReferenceGainActivated">Allows to deactivate reference gain --> Status OK else INVALID</param>
        /// <returns></returns>
        public static ReadingStatus GetStatus(ReadingStatus status, bool isReferenceGainActivated)
        {
            return isReferenceGainActivated ? status : ReadingStatus.NotApplicable;
        }
    }
}
