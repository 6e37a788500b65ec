/*
 * Adapts a business-layer context to the model's IContext. Nearly every property reads from or
 * writes to the wrapped BusinessContext. The class adds three things: a read-only view of the
 * time-corrected gain curve, the A-scan start depth converted to display units, and a factory for
 * per-context A-scan windows. Both the gain curve view and the unit converter are built in the
 * constructor and released by Dispose, so the wrapper has to be disposed once it is no longer in
 * use.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.UltrasoundTechnology
{
    public sealed class Context : IContext, IDisposable
    {
        /// <summary>
        /// Subscriptions go straight to the business context's event, so handlers are held by
        /// BusinessContext rather than by this wrapper.
        /// </summary>
        public event Action BeamDelayChanged
        {
            add { BusinessContext.BeamDelayChanged += value; }
            remove { BusinessContext.BeamDelayChanged -= value; }
        }

        public double BeamDelay
        {
            get { return BusinessContext.BeamDelay; }
            set { BusinessContext.BeamDelay = value; }
        }

        public double BeamDelayMinimum
        {
            get { return BusinessContext.BeamDelayMinimum; }
        }

        public double BeamDelayMaximum
        {
            get { return BusinessContext.BeamDelayMaximum; }
        }

        public Data.IBeamPositioning BeamPositioning
        {
            get { return BusinessContext.BeamPositioning; }
        }

        public IReadonlyTcg TimeCorrectedGainCurve
        {
            get { return _readOnlyTcg; }
        }

        /// <summary>
        /// The getter reads through the business value's Value. The setter casts to
        /// IObservableValue&lt;double&gt; so that it can write the value.
        /// </summary>
        public double GainOffset
        {
            get { return BusinessContext.GainOffset.Value; }
            set { ((IObservableValue<double>)BusinessContext.GainOffset).Value = value; }
        }

        public double GainOffsetMinimum
        {
            get { return BusinessContext.GainOffset.Minimum; }
        }

        public double GainOffsetMaximum
        {
            get { return BusinessContext.GainOffset.Maximum; }
        }

        /// <summary>
        /// Converts the business A-scan start depth with the converter built in the constructor.
        /// That converter was set up with half-path and true-depth corrections and the refracted
        /// angle read at construction.
        /// </summary>
        public double StartInDisplayUnit
        {
            get { return _unitConverter.UltrasoundUnitConverter.Convert(BusinessContext.AscanWindow.StartInDepth.Value); }
        }

        public uint ID
        {
            get { return BusinessContext.ID; }
        }

        public IReadOnlySizingCurve DistanceAmplitudeCorrection
        {
            get { return BusinessContext.DistanceAmplitudeCorrection; }
        }

        public IReadOnlySizingCurve DistanceGainSizing
        {
            get { return BusinessContext.DistanceGainSizing; }
        }

        internal BusinessCore.IContext BusinessContext { get; }

        /// <summary>
        /// BusinessContext, _groupAscanWindow and _velocity must be assigned before
        /// CreateUnitConverters runs, because it reads all three.
        /// </summary>
        internal Context(BusinessCore.IContext context,
                         IInternalAScanWindow aScanWindow,
                         IObservableValue<UltrasoundCorrectionType> ultrasoundCorrectionTypeValue,
                         IObservableValue<double> velocity,
                         double angle)
        {
            BusinessContext = context;

            _groupAscanWindow = aScanWindow;
            _velocity = velocity;
            // When the business context has no gain curve, _readOnlyTcg stays null and
            // TimeCorrectedGainCurve returns null.
            if (context.TimeCorrectedGainCurve != null)
            {
                _readOnlyTcg = new ReadOnlyTcg(context.TimeCorrectedGainCurve, ultrasoundCorrectionTypeValue, velocity, angle);
            }

            _unitConverter = CreateUnitConverters();
        }

        /// <summary>
        /// Each call returns a new window. All windows share this context's unit converter, which
        /// is disposed together with this context.
        /// </summary>
        public IContextAscanWindow CreateContextAscanWindow()
        {
            return new ContextAscanWindow(BusinessContext,
                                          _groupAscanWindow,
                                          _unitConverter.UltrasoundUnitConverter);
        }

        public void Dispose()
        {
            // The null-conditional call covers contexts built without a gain curve.
            _readOnlyTcg?.Dispose();

            _unitConverter.Dispose();
        }

        /// <summary>
        /// The refracted angle is read once here, so the converter keeps the angle the beam had at
        /// construction time.
        /// </summary>
        private ModelUltrasoundUnitConverter CreateUnitConverters()
        {
            var angle = BusinessContext.BeamPositioning.RefractedAngle;

            return new ModelUltrasoundUnitConverter(
                _groupAscanWindow.UltrasoundUnitTypeSettings.UltrasoundCorrectionTypeValue,
                _velocity,
                BusinessContext.AscanWindow.StartInDepth.Unit,
                UltrasoundFoundation.PathCorrectionType.Half,
                UltrasoundFoundation.AngleCorrectionType.TrueDepth,
                angle);
        }

        private readonly ReadOnlyTcg _readOnlyTcg;
        private readonly IInternalAScanWindow _groupAscanWindow;
        private readonly IObservableValue<double> _velocity;
        private readonly ModelUltrasoundUnitConverter _unitConverter;
    }
}
