/*
 * Wraps one calibrated flag, which is false until set.
 */
namespace Minoza.Domain.Setup.Group
{
    public class CalibrationStatus
    {
        public bool calibrated { get; set; }
    }
}
