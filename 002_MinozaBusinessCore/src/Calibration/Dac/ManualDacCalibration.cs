using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dac;

namespace Minoza.BusinessCore.Calibration.Dac
{
    /// <inheritdoc cref="IManualDacCalibration"/>
    internal sealed class ManualDacCalibration : DacCalibrationBase, IManualDacCalibration, IDacChangedReporter, IPointMovedReporter
    {
        /// <summary>
        /// The group owns the gates and sizing state; this class only reads and moves them and
        /// never disposes them.
        /// </summary>
        private readonly IInternalPhasedArrayConventionalContextGroup m_Group;
        private readonly IGate m_CalibrationGateA;
        private readonly IContextSelector m_CalibrationContextSelector;

        /// <inheritdoc />
        public IDistanceAmplitudeCorrectionEditor DacEditor { get; }

        /// <inheritdoc />
        public IContextSelector CalibrationContextSelector => m_CalibrationContextSelector;

        /// <summary>
        /// Creates a new instance of <see cref="ManualDacCalibration"/>.
        /// </summary>
        /// <param name="modelGroup">Model group to which the <see cref="DacEditor"/> will share its points.</param>
        /// <param name="group">Context group containing the gate for calibration.</param>
        /// <param name="contextIndex">Index of the selected context in the group to which to add the DAC point to.</param>
        /// <param name="timeToPositionConverter">Converter used to convert DAC points from UT to model.</param>
        /// <param name="amplitudeRatioToAmplitudeConverter">Converter used to convert DAC points from UT to model.</param>
        /// <param name="percentageMode">Percentage mode, i.e. the displayed maximum value of the Gate A threshold.</param>
        /// <param name="calibrationContextSelector">The group indexes displayed by UI .</param>
        public ManualDacCalibration(
            IGroup modelGroup,
            IInternalPhasedArrayConventionalContextGroup group,
            int contextIndex,
            IUnitConverter<double> timeToPositionConverter,
            IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
            double percentageMode, IContextSelector calibrationContextSelector)
            : base(group)
        {
            m_Group = group;
            // First throws when the group has no gate with ID A, so construction fails for a group
            // without Gate A.
            m_CalibrationGateA = m_Group.Gates.Values.First(gate => gate.ID == GateId.A);
            m_CalibrationContextSelector = calibrationContextSelector;

            // This instance is passed twice so the editor can report both curve changes and point
            // moves back here.
            DacEditor = group.CreateDacEditor(
                modelGroup,
                contextIndex,
                timeToPositionConverter,
                amplitudeRatioToAmplitudeConverter,
                this,
                this);

            // Runs after DacEditor is assigned, because InitializeGateA reads the editor's points.
            InitializeGateA(percentageMode);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The editor is created by this class, so it is disposed here before the base
                // releases its own resources.
                DacEditor.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <inheritdoc />
        public override void AcceptCalibration()
        {
            EnsureInitialized();

            base.AcceptCalibration();
        }

        /// <inheritdoc />
        public void SelectPoint(int index)
        {
            // Checked before writing the selected index so an uninitialized calibration changes no
            // sizing state.
            EnsureInitialized();

            // This sets the transition point on the C-scan and causes datalayer warnings
            m_Group.Sizing.SelectedSizingPointIndex.Value = index;

            // The index is used as given here, unlike GetSelectedPoint, so it must lie within the
            // editor's point count.
            INumericProperty<double> position = DacEditor.Points[index].Position;

            //updates the gate to match selected point
            MoveGateAtSelectedPoint(position);
        }

        /// <inheritdoc />
        public override void Reset()
        {
            EnsureInitialized();

            // The editor is cleared before the base reset; the gate is then moved only if points
            // remain after both steps.
            DacEditor.Clear();

            base.Reset();

            if (DacEditor.Points.Count > 0)
            {
                MoveGateAtSelectedPoint(DacEditor.Points[0].Position);
            }
        }

        /// <inheritdoc/>
        public void MoveGateAtCurrentPoint()
        {
            if (DacEditor.Points.Count == 0)
            {
                return;
            }

            MoveGateAtSelectedPoint(GetSelectedPoint().Position);
        }

        private void MoveGateAtSelectedPoint(INumericProperty<double> selectedPointPosition)
        {
            // The gate is centred on the point: for a point at 20 mm and a width of 10 mm, the
            // window starts at 15 mm. A point in full path, a time, is taken at its half path.
            double startPositionInMm = UltrasoundFoundation.ConversionUtils.Convert(
                selectedPointPosition.Value,
                selectedPointPosition.Unit,
                UnitUtils.GetUnitTypeCategory(selectedPointPosition.Unit) == UnitCategory.Time ? UltrasoundFoundation.PathCorrectionType.Full : UltrasoundFoundation.PathCorrectionType.Half,
                UltrasoundFoundation.AngleCorrectionType.None,
                UnitType.Millimeter,
                UltrasoundFoundation.PathCorrectionType.Half,
                UltrasoundFoundation.AngleCorrectionType.None,
                m_Group.Velocity.TotalVelocity.Value,
                m_Group.Velocity.TotalVelocity.Unit,
                0d,
                UnitType.Degree)
                                       - DefaultValues.ManualCalibrationGateAWidthInMillimeter / 2d;

            // To avoid definitely losing gate settings, because the accepted part of the calibration replaces
            // the only(m_maximumCalibrationTransitions) transition of the sizing, including the cal gates, which
            // crashes the next sizing points crossing
            m_CalibrationGateA.CscanWindow.SetInDepth(
                startPositionInMm,
                DefaultValues.ManualCalibrationGateAWidthInMillimeter);
        }

        /// <summary>
        /// Initialize Gate A with algorithm that follow Map IIT
        /// </summary>
        /// <param name="percentageMode">Percentage mode, i.e. the displayed maximum value of the Gate A threshold.</param>
        private void InitializeGateA(double percentageMode)
        {
            // The default threshold is rescaled to the displayed maximum; with a default of 50 and
            // a percentage mode of 200, the threshold becomes 25.
            m_CalibrationGateA.Threshold.Value = DefaultValues.GateAThreshold * 100 / percentageMode;

            // If the distance amplitude curve is empty Gate A is not moved 
            if (DacEditor.Points.Count == 0)
            {
                return;
            }

            MoveGateAtSelectedPoint(GetSelectedPoint().Position);
        }

        private ISizingPointEditor GetSelectedPoint()
        {
            int index = GetValidIndex(m_Group.Sizing.SelectedSizingPointIndex.Value);

            ISizingPointEditor point = DacEditor.Points[index];

            return point;
        }

        private int GetValidIndex(int index)
        {
            // Keeps a stale selected index within the current points. With no points the upper
            // bound is -1, so callers check the count first.
            return Clipping.Clip(index, 0, DacEditor.Points.Count - 1);
        }

        /// <inheritdoc />
        public void OnDacChanged(bool isDefaultCurve)
        {
            // Every change is reported to the base as a calibration change, whatever
            // isDefaultCurve says.
            OnCalibrationChanged(true);
        }

        /// <inheritdoc />
        public void OnPositionChanged(ISizingPointEditor movedPoint)
        {
            // A missing point or position leaves the gate where it is rather than failing.
            if (movedPoint?.Position == null)
            {
                return;
            }

            MoveGateAtSelectedPoint(movedPoint.Position);
        }
    }
}
