/*
 * Argument exceptions for requests beyond what the device can handle. The law-count variant also
 * records how many laws were requested and how many are allowed.
 */
using System;

namespace Minoza.BusinessCore.Exceptions
{
    public class DeviceCapabilitiesException : ArgumentException
    {
        public DeviceCapabilitiesException(string message, string paramName) : base(message, paramName)
        {
        }
    }

    /// <summary>
    /// When the number of laws is greater than what device can support.
    /// </summary>
    public class TooMuchLawsException : DeviceCapabilitiesException
    {
        public int NumberOfLaws { get; }

        public int NumberOfLawsAllowed { get; }

        /// <summary>
        /// Both counts are stored unchanged alongside the usual ArgumentException message and
        /// parameter name.
        /// </summary>
        public TooMuchLawsException(string message, string paramName, int numberOfLaws, int numberofLawsAllowed) : base(message, paramName)
        {
            NumberOfLaws = numberOfLaws;
            NumberOfLawsAllowed = numberofLawsAllowed;
        }
    }
}
