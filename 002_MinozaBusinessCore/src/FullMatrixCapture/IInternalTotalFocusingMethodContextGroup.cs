using System.Collections.Generic;
using Minoza.BusinessCore.Calibration;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    ///     Specify internal access to context group for total focusing method applications
    /// </summary>
    public interface IInternalTotalFocusingMethodContextGroup : ITotalFocusingMethodContextGroup
    {
        /// <summary>
        ///     Gets all editable contexts.
        /// </summary>
        IReadOnlyList<IInternalTotalFocusingMethodContext> InternalContexts { get; }

        /// <summary>
        ///     Gets the editable Gate A.
        /// </summary>
        IEditableBoxGate EditableBoxGateA { get; }

        /// <summary>
        ///     Gets the editable Gate B.
        /// </summary>
        IEditableBoxGate EditableBoxGateB { get; }

        /// <summary>
        ///     Gets the editable uncalibrated area.
        /// </summary>
        IEditableUncalibratedArea EditableUncalibratedArea { get; }

        /// <summary>
        ///     Gets the internal calibration state.
        /// </summary>
        IInternalCalibrationState InternalCalibrationState { get; }

        /// <summary>
        ///     Gets the editable virtual source aperture firing law.
        /// </summary>
        IEditableVsaFiringLaw EditableVsaFiringLaw { get; }

        /// <summary>
        /// Program total focusing method TCG
        /// </summary>
        void ProgramTcg();
    }
}
