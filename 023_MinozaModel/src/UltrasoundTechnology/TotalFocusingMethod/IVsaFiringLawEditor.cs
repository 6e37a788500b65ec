namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    using System;

    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Define a VSA firing law editor.
    /// </summary>
    public interface IVsaFiringLawEditor : IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets the start steering angle.
        /// </summary>
        INumericProperty<double> StartAngle
        {
            // StartAngle must not exceed StopAngle, otherwise validation reports
            // StartAngleGreaterThanStopAngle.
            get;
        }

        /// <summary>
        /// Gets the stop steering angle.
        /// </summary>
        INumericProperty<double> StopAngle
        {
            get;
        }

        /// <summary>
        /// Gets the step steering angle.
        /// </summary>
        INumericProperty<double> AngleStep
        {
            // AngleStep and BeamQuantity depend on each other through the angle range, so editing
            // one may change the other.
            get;
        }

        /// <summary>
        /// Gets the beam quantity.
        /// </summary>
        INumericProperty<int> BeamQuantity
        {
            // Zero here selects FMC mode.
            get;
        }
        #endregion
    }
}
