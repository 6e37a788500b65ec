/*
 * Adds editing to an uncalibrated area: box gates are added as calibrated zones, and the area can
 * be cleared or saved and restored through setup.
 */
namespace Minoza.BusinessCore.Calibration
{
    using Minoza.BusinessCore.Setup.TotalFocusingMethod;
    using Minoza.Model.UltrasoundTechnology.Calibration;
    using Minoza.Model.UltrasoundTechnology.Gate;

    public interface IEditableUncalibratedArea : IUncalibratedArea
    {
        void AddCalibratedZone(IBoxGate gate);

        void Clear();

        UncalibratedAreaSetup ExtractSetup();

        void ApplySetup(UncalibratedAreaSetup setup);
    }
}
