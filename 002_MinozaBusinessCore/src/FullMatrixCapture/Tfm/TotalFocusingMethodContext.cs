/*
 * Keeps the per-context settings for one total focusing method context: an identifier, scan and
 * index offsets, observable depth-offset bounds, and a TCG sizing curve built from a point count
 * and spacing. ExtractSetup copies the current state into a TotalFocusingMethodContextSetup, and
 * ApplySetup writes one back, finishing with the curve, which is checked by the caller's
 * validator.
 */
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    internal sealed class TotalFocusingMethodContext : IInternalTotalFocusingMethodContext
    {
        private readonly TcgSizingCurve _tcgCurve;

        /// <summary>
        /// Derived on each read from Identifier, so it cannot drift from it; ExtractSetup narrows
        /// it to int.
        /// </summary>
        public uint ID                  { get { return Identifier.ContextId; } }
        public ContextIdentifier Identifier { get; private set; }
        
        public double ScanOffset        { get; set; }
        public double IndexOffset       { get; set; }
        
        public IObservableValue<double> DepthOffsetMinimum        { get; private set;}
        public IObservableValue<double> DepthOffsetMaximum        { get; private set;}

        /// <summary>
        /// Tcg, EditableTcgCurve and TcgGainMap all hand out the one curve instance, so edits made
        /// through EditableTcgCurve show up in the read-only view.
        /// </summary>
        public IReadOnlySizingCurve Tcg { get { return _tcgCurve; } }

        public ISizingCurve EditableTcgCurve { get { return _tcgCurve; } }

        /// <summary>
        /// Read from the curve on every access, so it reflects the latest ApplySetup or
        /// UpdateParameters.
        /// </summary>
        public float[] TcgGainMap { get { return _tcgCurve.GainMap; } }

        internal TotalFocusingMethodContext(
            ContextIdentifier identifier,
            double scanOffset,
            double indexOffset,
            IObservableValue<double> depthOffsetMinimum,
            IObservableValue<double> depthOffsetMaximum,
            int pointQuantity,
            double distanceBetweenPoints)
        {
            Identifier = identifier;
            
            ScanOffset  = scanOffset;
            IndexOffset = indexOffset;
            // The observable objects are stored, not copied, so later writes to their Value reach
            // anyone else holding the same instances.
            DepthOffsetMinimum = depthOffsetMinimum;
            DepthOffsetMaximum = depthOffsetMaximum;

            // The curve's sampling is fixed here and only changes through UpdateParameters or a
            // sizing curve setup.
            _tcgCurve = new TcgSizingCurve(pointQuantity, distanceBetweenPoints);
        }

        public TotalFocusingMethodContextSetup ExtractSetup()
        {
            // GainOffset is always written as 0, and ApplySetup reads neither it nor Identifier
            // back.
            return new TotalFocusingMethodContextSetup 
            {
                Identifier = (int)ID,
                ScanOffset  = ScanOffset,
                IndexOffset = IndexOffset,
                DepthOffsetIntervalMin = DepthOffsetMinimum.Value,
                DepthOffsetIntervalMax = DepthOffsetMaximum.Value,
                GainOffset = 0,
                SizingCurve = _tcgCurve.ExtractSetup()
            };
        }

        public void ApplySetup(TotalFocusingMethodContextSetup newSetup, ISizingCurveValidator curveValidator)
        {
            ScanOffset = newSetup.ScanOffset;
            IndexOffset = newSetup.IndexOffset;
            // Assigning through Value updates the shared observables rather than replacing them.
            DepthOffsetMinimum.Value = newSetup.DepthOffsetIntervalMin;
            DepthOffsetMaximum.Value = newSetup.DepthOffsetIntervalMax;

            // The curve is applied after the offsets, so a validator failure here leaves the new
            // offsets already in place.
            ApplySizingCurveSetup(newSetup.SizingCurve, curveValidator);
        }

        public void ApplySizingCurveSetup(SizingCurveSetup setup, ISizingCurveValidator curveValidator)
        {
            _tcgCurve.ApplySetup(setup, curveValidator);
        }

        public void UpdateParameters(int pointQuantity, double distanceBetweenPoints)
        {
            _tcgCurve.UpdateParameters(pointQuantity, distanceBetweenPoints);
        }
    }
}
