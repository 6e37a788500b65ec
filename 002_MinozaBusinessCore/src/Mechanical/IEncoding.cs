/*
 * Central encoding contract. It holds the encoders keyed by identifier and maps each encoder axis
 * to a chosen encoder. It turns encoder or patch positions into distance axes for a data area. It
 * also carries the inspection type with its change event, encoder simulation, clicker reset
 * positions, play positions and a read-only scan deck configuration with a separate editor.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Mechanical
{
    public interface IEncoding
    {
        IObservableReadOnlyDictionary<EncoderIdentifier, IEncoder> Encoders { get; }
        void ResetAllEncoders();
        void PresetEncoder(EncoderIdentifier identifier);
        IChoiceValue<InspectionType> InspectionType { get; }
        event InspectionModeChangedEventHandler InspectionModeChanged;
        /// <summary>
        /// Each axis maps to a choice value, so the encoder serving that axis is selected and
        /// observed there.
        /// </summary>
        IObservableReadOnlyDictionary<EncoderAxis, IChoiceValue<EncoderIdentifier>> AxisToEncoderMapping { get; }
        IReadOnlyDiscreteAxis GetPatchPositionToDistanceConverter(EncoderIdentifier identifier, UnitType unitType, IDataArea dataArea);
        /// <summary>
        /// startAtZero defaults to false, and the axis overload below has no such option.
        /// </summary>
        IReadOnlyDiscreteAxis GetEncoderPositionToDistanceConverter(EncoderIdentifier identifier, UnitType unitType, IDataArea dataArea, bool startAtZero = false);
        IReadOnlyDiscreteAxis GetEncoderPositionToDistanceConverter(EncoderAxis axis, UnitType unitType, IDataArea dataArea);
        double GetEncoderStepCount(EncoderIdentifier identifier);
        double GetEncoderStepCount(EncoderAxis axis);
        bool IsInspectionWithTimeEncoder();
        IEncoderSimulation EncoderSimulation { get; }
        EncoderAxis GetAxisFromEncoderIdentifier(EncoderIdentifier identifier);
        bool IsEncoderInCurrentInspection(EncoderIdentifier identifier);
        void SetEncoderPosition(EncoderIdentifier identifier, double position);
        /// <summary>
        /// Raw positions are integer counts, unlike the double positions taken by
        /// SetEncoderPosition.
        /// </summary>
        void SetRawEncoderPosition(EncoderIdentifier identifier, int rawPosition);
        void SetEncoderPositions(IReadOnlyDictionary<EncoderIdentifier, double> positions);
        void SetRawEncoderPositions(IReadOnlyDictionary<EncoderIdentifier, int> rawPosition);
        double GetEncodedPresetResolution(EncoderAxis axis);
        IBoundedValue<double> ClickerResetScanPosition { get; }
        IBoundedValue<double> ClickerResetIndexPosition { get; }
        double ScanOnPlay { get; set; }
        double IndexOnPlay { get; set; }

        IScanDeckConfiguration ScanDeckConfiguration { get; }
        /// <summary>
        /// ScanDeckConfiguration is get-only here, so changes go through an editor that is created
        /// for a unit system.
        /// </summary>
        IScanDeckEditor CreateScanDeckEditor(UnitSystem unitSystem);
        void AddRasterScanToInspectionType();
        void RemoveRasterScanFromInspectionType();

        void ForceTimeEncoders();
    }
}
