namespace Minoza.Model.UltrasoundTechnology.Gate
{
    using System;

    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Interface for configuring the the gate.
    /// </summary>
    public interface IBoxGateEditor : IDisposable
    {
        /// <summary>
        /// Gets the enabled state.
        /// </summary>
        IValueProperty<bool> Enabled
        {
            // The editor reads and writes only the gate chosen by SetGateId, so set the gate
            // before relying on any of these properties.
            get;
        }

        /// <summary>
        /// Gets the threshold percentage of the configured gate.
        /// </summary>
        INumericProperty<double> Threshold
        {
            // Threshold is a percentage, in the same sense as IGate.Threshold.
            get;
        }

        /// <summary>
        /// Gets the start of the configured gate.
        /// </summary>
        INumericProperty<double> DepthStart
        {
            // The depth bounds are a start and an end, unlike IGate, which describes its range as
            // a start and a width.
            get;
        }

        /// <summary>
        /// Gets the depth end of the configured gate.
        /// </summary>
        INumericProperty<double> DepthEnd
        {
            // The box's depth extent is DepthEnd minus DepthStart; for example, 10 to 25 spans 15.
            get;
        }

        /// <summary>
        /// Gets the start of the configured gate.
        /// </summary>
        INumericProperty<double> IndexStart
        {
            // The index axis is bounded separately from depth, so a box gate covers a
            // two-dimensional area.
            get;
        }

        /// <summary>
        /// Gets the index end of the configured gate.
        /// </summary>
        INumericProperty<double> IndexEnd
        {
            // Keep IndexEnd paired with IndexStart; together they close the index range of the
            // box.
            get;
        }

        /// <summary>
        /// Sets the gate id to start the gate editor.
        /// </summary>
        /// <param name="gateId">The id of the gate to edit.</param>
        void SetGateId(GateID gateId);
    }
}
