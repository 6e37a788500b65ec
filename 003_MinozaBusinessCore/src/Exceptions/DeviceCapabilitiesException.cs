using System;

namespace Minoza.BusinessCore.Exceptions
{
    /// <summary>
    /// Base exception class for throwing exceptions concerning errors in device capacities.
    /// </summary>
    public class DeviceCapabilitiesException : ArgumentException
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DeviceCapabilitiesException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="paramName">Invalid parameter name.</param>
        public DeviceCapabilitiesException(string message, string paramName) : base(message, paramName)
        {
            // Do nothing
        }
    }

    /// <summary>
    /// Exception thrown when there are too many laws in the configuration versus the maximum laws allowed by the device.
    /// </summary>
    public class TooMuchLawsException : DeviceCapabilitiesException
    {
        /// <summary>
        /// Gets the actual number of laws.
        /// </summary>
        public int NumberOfLaws { get; }

        /// <summary>
        /// Gets the number of laws allowed by the device.
        /// </summary>
        public int NumberOfLawsAllowed { get; }

        /// <summary>
        /// Initializes a new instance of <see cref="TooMuchLawsException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="paramName">Invalid parameter name.</param>
        /// <param name="numberOfLaws">Actual number of laws.</param>
        /// <param name="numberofLawsAllowed">Number of laws allowed by the device.</param>
        public TooMuchLawsException(string message, string paramName, int numberOfLaws, int numberofLawsAllowed) : base(message, paramName)
        {
            // Holds the actual law count and the device limit so callers can report both without
            // parsing the message. Their relation is not checked.
            NumberOfLaws = numberOfLaws;
            NumberOfLawsAllowed = numberofLawsAllowed;
        }
    }
}
