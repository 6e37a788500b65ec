/*
 * Editable form of the model's uncalibrated area: box gates are added as calibrated zones, and its
 * state can be cleared, extracted to a setup and applied from one.
 */
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;

namespace Minoza.BusinessCore.Calibration
{
    public interface IEditableUncalibratedArea :Minoza.Model.UltrasoundTechnology.Calibration.IUncalibratedArea
    {
        void AddCalibratedZone(IBoxGate gate);
        void Clear();
        UncalibratedAreaSetup ExtractSetup();
        void ApplySetup(UncalibratedAreaSetup setup);
    }
}
