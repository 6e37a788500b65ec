namespace Minoza.BusinessCore.Calibration.Tofd
{
    /// <summary>
    /// TOFD calibrations. Each method takes actual and target positions and shifts the actual ones
    /// onto the targets.
    /// </summary>
    public interface ITofdCalibrations
    {
        /// <summary>
        /// Calibrates the delay in wedge according to the Entry point using Position acquisition (without IGate and A-Scan, using CScans).
        /// </summary>
        /// <param name="actualPositionOfEntryPoint"> The position in the wedge of the Entry point.</param>
        /// <param name="targetPositionOfEntryPoint"> The position the Entry Point should be placed to.</param>
        void CalibrateWedgeDelay(double actualPositionOfEntryPoint, double targetPositionOfEntryPoint);
        /// <summary>
        /// Calibrates delay is wedge and velocity according to Entry Point and Back Wall response using Position acquisition (without IGate and A-Scan, using CScans). Assumes the depth of the specimen is already correct.
        /// </summary>
        /// <param name="actualPositionOfEntryPoint"> The actual position of the Entry Point.</param>
        /// <param name="actualPositionOfBackwall"> The actual position of the Back Wall.</param>
        /// <param name="targetPositionOfEntryPoint"> The position the Entry Point should be placed to.</param>
        /// <param name="targetPositionOfBackwall"> The position the Back Wall should be placed to.</param>
        void CalibrateWedgeDelayAndPcs(double actualPositionOfEntryPoint, double actualPositionOfBackwall, double targetPositionOfEntryPoint, double targetPositionOfBackwall);
        /// <summary>
        /// Calibrates the velocity according to entry point and back wall using IGate. Assumes the wedge and the PCS is already correct.
        /// </summary>
        /// <param name="actualPositionOfEntryPoint"> The actual position of Entry Point.</param>
        /// <param name="actualPositionOfBackwall"> The actual position of Back Wall.</param>
        /// <param name="targetPositionOfEntryPoint"> The position the Entry Point should be placed to.</param>
        /// <param name="targetPositionOfBackwall"> The position the Back Wall should be placed to.</param>
        void CalibrateWedgeDelayAndCalculateVelocity(double actualPositionOfEntryPoint, double actualPositionOfBackwall, double targetPositionOfEntryPoint, double targetPositionOfBackwall);
    }
}
