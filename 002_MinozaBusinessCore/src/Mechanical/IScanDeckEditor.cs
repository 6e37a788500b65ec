using BaseUtil.Net.Value.Presentation;

namespace Minoza.BusinessCore.Mechanical
{
    /// <summary>
    /// Edits the scan deck settings in the display unit system.
    /// </summary>
    public interface IScanDeckEditor
    {
        INumericProperty<double> IndexStep { get; }
        INumericProperty<double> StepWindow { get; }

        /// <summary>
        /// Puts back the default index step and step window.
        /// </summary>
        void ResetToDefaultValues();
    }
}
