namespace Minoza.Model.UltrasoundTechnology.Sizing.Dgs
{
    using System;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Presentation;

    using Minoza.Model.Layout;
    using Minoza.Model.Reading;
    using Minoza.Model.UltrasoundTechnology.Calibration;

    /// <summary>
    /// Type used for DGS sizing in the live setup step.
    /// </summary>
    public interface ILiveDgsEditor : IDgsEditor, IDisposable
    {
        /// <summary>
        /// Applies the attenuation.
        /// </summary>
        void ApplyAttenuations();

        /// <summary>
        /// Gets the attenuation back to the previous value.
        /// </summary>
        void ResetAttenuations();
    }
}
