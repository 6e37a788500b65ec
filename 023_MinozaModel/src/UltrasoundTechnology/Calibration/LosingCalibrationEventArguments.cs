/*
 * Lists the calibration types that are about to be lost, keeping the sequence as given. A handler
 * can set AbortAction to report back to whoever raised the event.
 */
using System.Collections.Generic;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    public class LosingCalibrationEventArguments
    {
        public LosingCalibrationEventArguments(IEnumerable<CalibrationType> types)
        {
            Types = types;
        }

        public IEnumerable<CalibrationType> Types { get; }
        public bool AbortAction { get; set; }
    }
}
