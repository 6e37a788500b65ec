using System;

namespace Minoza.Model.Layout.Overlays.Mesh
{
    /// <summary>
    /// Base class for the class that creates generic indicators depending on a selected parameter.
    /// </summary>
    /// <typeparam name="TSelectedParameter">Enum type with the selected parameter. Used to handle scan and index limits.</typeparam>
    internal abstract class SelectedParameterUpdater<TSelectedParameter> where TSelectedParameter : Enum
    {
        /// <summary>
        /// Starts at the enum's default value until the first UpdateSelectedParameter call.
        /// </summary>
        protected TSelectedParameter CurrentSelectedParameter { get; set; }

        public void UpdateSelectedParameter(TSelectedParameter selectedParameter)
        {
            // Selecting the current value again is ignored, so OnSelectedParameterChanged runs
            // only on an actual change.
            if (CurrentSelectedParameter.CompareTo(selectedParameter) == 0)
            {
                return;
            }
            
            CurrentSelectedParameter = selectedParameter;
            OnSelectedParameterChanged();
        }
        
        protected abstract void OnSelectedParameterChanged();
    }
}
