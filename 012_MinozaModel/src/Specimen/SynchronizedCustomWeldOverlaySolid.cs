/*
 * Holds a weld overlay made of DXF line and arc segments and places it on a specimen section
 * through a transformation matrix. The matrix is built from user translation, rotation about the X
 * axis and percent scale, plus mirror factors and an offset kept by the flip methods. Bounded
 * values hold the raw millimetre, degree and percent numbers, and numeric properties built on them
 * serve display. Editing a translation, rotation or scale runs a setter that stores the number and
 * rebuilds the matrix. A DXF load or an applied setup fills the segments, the unscaled size and
 * the validity flag, then opens the transform fields for editing; ExtractSetup writes the same
 * state back in the form ApplySetup reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using FoundationCLI.Geometry3D;
using IxMilia.Dxf;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.Setup;
using Comparison = BaseUtil.Net.Math.Comparison;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Disposable because it owns its bounded values, numeric properties, converter and lock;
    /// Dispose must run to release them and to unhook the segment list handler.
    /// </summary>
    internal class SynchronizedCustomWeldOverlaySolid : ICustomWeldOverlay, IDisposable
    {
        /// <summary>
        /// Per-axis mirror factors, each 1 or -1, toggled by the flip methods and multiplied into
        /// the percent scale in GetTransform; with the default (1,1,1) only the percent scale
        /// applies.
        /// </summary>
        private Vector _localScale = new Vector(1.0, 1.0, 1.0);
        /// <summary>
        /// Offset added to the user translation in GetTransform; FlipVertical shifts its Z,
        /// ApplySetup restores it and ResetValues zeroes it.
        /// </summary>
        private Vector _localTranslation = new Vector();
        /// <summary>
        /// Unscaled drawing size, Width across the section and Height as its thickness, from the
        /// DXF or a setup; the shown width and thickness are these times scale percent / 100.
        /// </summary>
        private System.Windows.Size _dimensions = new System.Windows.Size(0.0, 0.0);
        /// <summary>
        /// Built for millimetres and set as the converter between _transformationMatrix and its
        /// public property; disposed first in Dispose.
        /// </summary>
        private DistanceTransformationMatrixConverter _distanceTransformationMatrixConverter;
        #region Source Properties
        /// <summary>
        /// Raised by UpdateTransform and by every change of the segment list, so a listener hears
        /// of both geometry and placement changes.
        /// </summary>
        public event EventHandler ValueChanged;
        /// <summary>
        /// Used only by SpecimenThickness, which reads it on each access and so follows the current
        /// specimen.
        /// </summary>
        private readonly IObservableValue<BusinessCore.Specimen.ISpecimen> _specimen;
        #endregion
        #region Local Properties
        /// <summary>
        /// Overlay geometry in the YZ plane; segments built by ApplySetup have X = 0. Replaced as a
        /// whole by Swap and emptied by ResetValues.
        /// </summary>
        private readonly LocalObservableList<ISegment> _segments;
        /// <summary>
        /// Shown width and thickness in millimetres at the current scale; built read-only and left
        /// out of UpdateReadOnly, so only code in this class writes them.
        /// </summary>
        private BoundedValue<double> _widthValue;
        private BoundedValue<double> _thicknessValue;
        /// <summary>
        /// User translation, rotation and scale; read-only until a load or setup yields segments,
        /// when UpdateReadOnly(false) opens them.
        /// </summary>
        private BoundedValue<double> _translateX;
        private BoundedValue<double> _translateY;
        private BoundedValue<double> _translateZ;
        private BoundedValue<double> _rotationAngle;
        private BoundedValue<double> _scale;
        #endregion
        #region Private Properties
        /// <summary>
        /// Display wrappers over the bounded values above, adding a display unit and per-unit
        /// parameters.
        /// </summary>
        private NumericProperty<double> _widthProperty;
        private NumericProperty<double> _thicknessProperty;
        private NumericProperty<double> _translateXProperty;
        private NumericProperty<double> _translateYProperty;
        private NumericProperty<double> _translateZProperty;
        private NumericProperty<double> _rotationAngleProperty;
        private NumericProperty<double> _scaleProperty;
        /// <summary>
        /// Set to true once a DXF load yields segments, or when ApplySetup ends with a non-empty
        /// list; ResetValues sets it back to false.
        /// </summary>
        private ObservableValue<bool> _isValid;
        /// <summary>
        /// Built writable, unlike _isValid, so a user can toggle it; a full reset sets it back to
        /// false.
        /// </summary>
        private ObservableValue<bool> _useCustomOverlayAutoZoom;

        /// <summary>
        /// Current overlay matrix in millimetres; only UpdateTransform writes it.
        /// </summary>
        private ObservableValue<TransformationMatrix> _transformationMatrix;
        #endregion
        #region Properties
        public IObservableReadOnlyList<ISegment> Segments => _segments;
        public IValueProperty<TransformationMatrix> TransformationMatrix => _transformationMatrixProperty;
        public double SpecimenThickness => _specimen.Value.Plate.Thickness.Value;
        public INumericProperty<double> Width => _widthProperty;
        public INumericProperty<double> Thickness => _thicknessProperty;
        public INumericProperty<double> TranslateX => _translateXProperty;
        public INumericProperty<double> TranslateY => _translateYProperty;
        public INumericProperty<double> TranslateZ => _translateZProperty;
        public INumericProperty<double> RotationAngle => _rotationAngleProperty;
        public INumericProperty<double> Scale => _scaleProperty;
        public IValueProperty<bool> IsValid => _isValidProperty;
        public IValueProperty<bool> UseCustomOverlayAutoZoom => _useCustomOverlayAutoZoomProperty;
        /// <summary>
        /// Raw bytes of the last file read by TryBuildFromDxfFile; ResetOverlay, and with it
        /// ApplySetup, sets it to null.
        /// </summary>
        public byte[] DxfFile { get; set; } = null!;
        /// <summary>
        /// Only the file name part, without directory, from the last TryBuildFromDxfFile call.
        /// </summary>
        public string? CustomOverlayFileName { get; set; } = null!;
        private ValueProperty<TransformationMatrix> _transformationMatrixProperty;
        private ValueProperty<bool> _isValidProperty;
        private ValueProperty<bool> _useCustomOverlayAutoZoomProperty;
        #endregion
        #region private Fields
        /// <summary>
        /// Backing fields behind the getter and setter delegates of the rotation, translation and
        /// scale bounded values.
        /// </summary>
        private double _rotationAngleValue;
        private double _translateXValue;
        private double _translateYValue;
        private double _translateZValue;
        private double _scaleValue;

        /// <summary>
        /// Shared by the builders in InitializeProperties; its locked scope wraps multi-step
        /// changes such as a load or a reset.
        /// </summary>
        internal NotificationLock NotificationLock { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Must be constructed before any overlay method is called, since every field those methods
        /// use is built here.
        /// </summary>
        public SynchronizedCustomWeldOverlaySolid(IObservableValue<BusinessCore.Specimen.ISpecimen> specimen)
        {
            _specimen = specimen;
            _segments = new LocalObservableList<ISegment>();
            // Properties must exist before UpdateTransform writes _transformationMatrix; the
            // starting identity matrix also raises ValueChanged.
            InitializeProperties();
            UpdateTransform(new TransformationMatrix());
        }

        private void InitializeProperties()
        {
            // Created first because the matrix and flag builders below are given it.
            NotificationLock = new NotificationLock(PropertyBuilderPool.Instance.NotificationLock);
            _distanceTransformationMatrixConverter = new DistanceTransformationMatrixConverter(UnitType.Millimeter);

            using (BuilderUtils.CreateObservableValueBuilder(out ObservableValueBuilder<TransformationMatrix> builder, NotificationLock))
            {
                _transformationMatrix = builder.SetValue(new TransformationMatrix()).SetReadOnly(true).BuildResult("TransformationMatrix_Value");
            }

            using (BuilderUtils.CreateValuePropertyBuilder(out ValuePropertyBuilder<TransformationMatrix> presenterPropertyBuilder, NotificationLock))
            {
                // The public matrix property reads the source value through the millimetre
                // converter, so the source must be built first.
                _transformationMatrixProperty = presenterPropertyBuilder.SetSourceValue(_transformationMatrix).SetConverter(_distanceTransformationMatrixConverter).BuildResult("TransformationMatrix_Property");
            }

            using (BuilderUtils.CreateObservableValueBuilder(out ObservableValueBuilder<bool> observableBuilder, NotificationLock))
            {
                _isValid = observableBuilder.SetValue(false).SetReadOnly(true).BuildResult("IsValid_Value");
            }

            using (BuilderUtils.CreateValuePropertyBuilder(out ValuePropertyBuilder<bool> presenterPropertyBuilder, NotificationLock))
            {
                _isValidProperty = presenterPropertyBuilder.SetSourceValue(_isValid).BuildResult("IsValid_Property");
            }
            using (BuilderUtils.CreateObservableValueBuilder(out ObservableValueBuilder<bool> observableBuilder, NotificationLock))
            {
                // Writable, unlike the read-only IsValid flag.
                _useCustomOverlayAutoZoom = observableBuilder.SetValue(false).SetReadOnly(false).BuildResult("UseCustomOverlayAutoZoom_Value");
            }

            using (BuilderUtils.CreateValuePropertyBuilder(out ValuePropertyBuilder<bool> presenterPropertyBuilder, NotificationLock))
            {
                _useCustomOverlayAutoZoomProperty = presenterPropertyBuilder.SetSourceValue(_useCustomOverlayAutoZoom).BuildResult("UseCustomOverlayAutoZoom_Property");
            }

            // These calls fill the bounded value fields through out parameters, so the fields are
            // set when each property is returned.
            _widthProperty = CreateWidthProperty(out _widthValue);
            _thicknessProperty = CreateThicknessProperty(out _thicknessValue);
            // The getter and setter lambdas bind each bounded value to its backing field and to
            // the setter that rebuilds the matrix.
            _translateXProperty = CreateTranslationProperty(out _translateX, () => _translateXValue, SetTranslateX, "TranslateX_Value");
            _translateYProperty = CreateTranslationProperty(out _translateY, () => _translateYValue, SetTranslateY, "TranslateY_Value");
            _translateZProperty = CreateTranslationProperty(out _translateZ, () => _translateZValue, SetTranslateZ, "TranslateZ_Value");
            _rotationAngleProperty = CreateRotationAngleProperty(out _rotationAngle);
            _scaleProperty = CreateScaleProperty(out _scale);
            // Subscribed last, so no ValueChanged is raised for the list while the properties are
            // still being built.
            _segments.CollectionChanged += _segments_CollectionChanged;
        }

        /// <summary>
        /// Static because it reads no instance state; the value starts at 0 mm until a load or
        /// setup writes it.
        /// </summary>
        private static NumericProperty<double> CreateWidthProperty(out BoundedValue<double> boundedValue)
        {
            boundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, nameof(CreateWidthProperty))
                .SetValue(0)
                .SetUnitType(UnitType.Millimeter)
                .SetReadOnly(true)
                .BuildResult();

            // The display unit follows the chosen distance unit; parameter sets are given for
            // millimetres and inches.
            NumericProperty<double> result = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(CreateWidthProperty))
                .SetSourceValue(boundedValue)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.Millimeter, new[] { 0.1, 0.5, 1.0, 5.0 }, 1.0, 1)
                .AddUnitParameters(UnitType.Inch, new[] { 0.01, 0.1, 0.5, 1.0 }, 0.5, 2)
                .BuildResult("Width_Value");

            return result;
        }

        private static NumericProperty<double> CreateThicknessProperty(out BoundedValue<double> boundedValue)
        {
            boundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, nameof(CreateThicknessProperty))
                .SetValue(0)
                .SetUnitType(UnitType.Millimeter)
                .SetReadOnly(true)
                .BuildResult();

            NumericProperty<double> result = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(CreateThicknessProperty))
                .SetSourceValue(boundedValue)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.Millimeter, new[] { 0.1, 0.5, 1.0, 5.0 }, 1.0, 1)
                .AddUnitParameters(UnitType.Inch, new[] { 0.01, 0.1, 0.5, 1.0 }, 0.5, 2)
                .BuildResult("Thickness_Value");

            return result;
        }

        /// <summary>
        /// Static; the caller passes the getter and setter, so the bounded value reads and writes a
        /// backing field in the instance.
        /// </summary>
        private static NumericProperty<double> CreateTranslationProperty(out BoundedValue<double> boundedValue, Func<double> valueGetter, Action<double> valueSetter, string? debug = null)
        {
            // No boundary is set here, unlike rotation and scale.
            boundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, nameof(CreateTranslationProperty))
                .SetValue(valueGetter, valueSetter)
                .SetUnitType(UnitType.Millimeter)
                .SetReadOnly(true)
                .BuildResult();

            NumericProperty<double> result = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(CreateTranslationProperty))
                .SetSourceValue(boundedValue)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.Millimeter, new[] { 0.1, 0.5, 1.0, 5.0 }, 1.0, 1)
                .AddUnitParameters(UnitType.Inch, new[] { 0.01, 0.1, 0.5, 1.0 }, 0.5, 2)
                .BuildResult(debug);

            return result;
        }

        /// <summary>
        /// An instance method because its lambda reads _rotationAngleValue.
        /// </summary>
        private NumericProperty<double> CreateRotationAngleProperty(out BoundedValue<double> boundedValue)
        {
            // Bounded to -360..360 degrees, so a full turn either way is accepted; writes go
            // through SetRotationAngle.
            boundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, nameof(CreateRotationAngleProperty))
                .SetValue(() => _rotationAngleValue, SetRotationAngle)
                .SetUnitType(UnitType.Degree)
                .SetFullBoundary(-360, 360)
                .SetReadOnly(true)
                .BuildResult();

            NumericProperty<double> result = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(CreateRotationAngleProperty))
                .SetSourceValue(boundedValue)
                .SetUnit(UnitType.Degree)
                .AddUnitParameters(UnitType.Degree, new[] { 0.1, 0.5, 1.0, 5.0 }, 1, 1)
                .BuildResult("RotationAngle_Value");

            return result;
        }

        private NumericProperty<double> CreateScaleProperty(out BoundedValue<double> boundedValue)
        {
            // Set before the bounded value is built so its getter reports 100 percent from the
            // start, which GetTransform reads as factor 1.0.
            _scaleValue = 100.0;
            // Bounded to 0..1000 percent, which is a factor of 0 to 10 in GetTransform.
            boundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, nameof(CreateScaleProperty))
                .SetValue(() => _scaleValue, SetScale)
                .SetUnitType(UnitType.Percent)
                .SetFullBoundary(0, 1000)
                .SetReadOnly(true)
                .BuildResult();

            // Uses percent only, with one more parameter step (0.001) than the distance
            // properties.
            NumericProperty<double> result = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(CreateScaleProperty))
                .SetSourceValue(boundedValue)
                .SetUnit(UnitType.Percent)
                .AddUnitParameters(UnitType.Percent, new[] { 0.001, 0.01, 0.1, 1.0, 5.0 }, 1, 3)
                .BuildResult("Scale_Value");

            return result;
        }

        /// <summary>
        /// Each setter stores the number before rebuilding, because UpdateTransformValueChanged
        /// reads the bounded values, whose getters read these fields.
        /// </summary>
        private void SetRotationAngle(double value)
        {
            _rotationAngleValue = value;
            UpdateTransformValueChanged();
        }

        private void SetScale(double value)
        {
            _scaleValue = value;
            UpdateTransformValueChanged();
        }

        private void SetTranslateX(double value)
        {
            _translateXValue = value;
            UpdateTransformValueChanged();
        }

        private void SetTranslateY(double value)
        {
            _translateYValue = value;
            UpdateTransformValueChanged();
        }

        private void SetTranslateZ(double value)
        {
            _translateZValue = value;
            UpdateTransformValueChanged();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases only on an explicit Dispose call; properties go before the values they were
        /// built on.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            _distanceTransformationMatrixConverter?.Dispose();

            // Unhooked before the list is disposed so no event reaches this object from a list
            // being torn down.
            _segments.CollectionChanged -= _segments_CollectionChanged;
            _segments.Dispose();

            _widthProperty.Dispose();
            _thicknessProperty.Dispose();
            _translateXProperty.Dispose();
            _translateYProperty.Dispose();
            _translateZProperty.Dispose();
            _rotationAngleProperty.Dispose();
            _scaleProperty.Dispose();
            _isValidProperty.Dispose();
            _useCustomOverlayAutoZoomProperty.Dispose();
            _transformationMatrixProperty.Dispose();

            _widthValue.Dispose();
            _thicknessValue.Dispose();
            _translateX.Dispose();
            _translateY.Dispose();
            _translateZ.Dispose();
            _rotationAngle.Dispose();
            _scale.Dispose();
            _isValid.Dispose();
            _useCustomOverlayAutoZoom.Dispose();
            _transformationMatrix.Dispose();

            // Disposed last, after the values built with it.
            NotificationLock.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// With clearSegments false only the placement is reset and geometry, size, validity and
        /// the auto-zoom flag stay.
        /// </summary>
        private void ResetValues(bool clearSegments = true)
        {
            using (NotificationLock.GetLockedScope())
            {
                if (clearSegments)
                { 
                    // Segments are cleared before the transform values, so
                    // UpdateTransformValueChanged, which returns on an empty list, does not
                    // rebuild the matrix during a full reset.
                    _segments.Clear();
                    _widthValue.SetValue(0);
                    _thicknessValue.SetValue(0);
                    _isValid.SetValue(false);
                    _useCustomOverlayAutoZoom.SetValue(false);
                }

                _translateX.SetValue(0);
                _translateY.SetValue(0);
                _translateZ.SetValue(0);
                _rotationAngle.SetValue(0);
                // 100 percent is factor 1; with zero translation and rotation and unit mirror
                // factors GetTransform gives the identity.
                _scale.SetValue(100);
                _localScale = new Vector(1.0, 1.0, 1.0);
                _localTranslation = new Vector();
            }
        }

        /// <summary>
        /// Width and thickness are not included; they stay read-only in every state.
        /// </summary>
        private void UpdateReadOnly(bool readOnly)
        {
            _translateX.IsReadOnly = readOnly;
            _translateY.IsReadOnly = readOnly;
            _translateZ.IsReadOnly = readOnly;
            _rotationAngle.IsReadOnly = readOnly;
            _scale.IsReadOnly = readOnly;
        }

        /// <summary>
        /// The only writer of the matrix value; it raises ValueChanged even when the matrix is
        /// unchanged.
        /// </summary>
        private void UpdateTransform(TransformationMatrix transform)
        {
            _transformationMatrix.SetValue(transform);

            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Loads the dxf data from <paramref name="dxfFilename"/>. Clears the previously created segments.
        /// </summary>
        public DxfResult TryBuildFromDxfFile(string dxfFilename)
        {
            // The whole load runs in one locked scope, from the reset to reopening the fields.
            using (NotificationLock.GetLockedScope())
            {
                // The old overlay is gone before the file is read, so a load that fails or throws
                // leaves an empty, read-only overlay.
                ResetValues();
                UpdateReadOnly(true);
                IxMilia.Dxf.DxfFile dxfFile = DxfFileHelper.LoaDxfFile(dxfFilename);
                // File.ReadAllBytes throws on a missing or unreadable file, so such a failure
                // surfaces as an exception, not as a Fail result.
                byte[] bytes = System.IO.File.ReadAllBytes(dxfFilename);
                DxfFile = bytes;
                CustomOverlayFileName = Path.GetFileName(dxfFilename);
                // Also sets _dimensions, which are kept even when no segments come back.
                var segments = DxfFileHelper.TryCreateSegmentsFromDxf(dxfFile, out _dimensions);
                // No segments: Fail is returned with IsValid false and the transform fields still
                // read-only, though DxfFile and the file name are already set.
                if (!segments.Any())
                {
                    return new DxfResult(DxfResult.ResultType.Fail);
                }

                // Scale is 100 percent after the reset, so the raw size is also the shown size.
                _widthValue.SetValue(_dimensions.Width);
                _thicknessValue.SetValue(_dimensions.Height);
                _segments.Swap(segments);
                _isValid.SetValue(true);
                // The identity equals what GetTransform gives for the reset values, so no rebuild
                // is needed.
                UpdateTransform(new TransformationMatrix());
                UpdateReadOnly(false);
            }

            // Evaluated after the lock scope ends; a 6000 x 100 drawing gives LargeGeometry, a
            // 4000 x 4000 one Ok.
            return new DxfResult((_dimensions.Width > 5000 || _dimensions.Height > 5000) ? DxfResult.ResultType.LargeGeometry : DxfResult.ResultType.Ok);
        }

        public void FlipHorizontal()
        {
            // Mirrors across the drawing's horizontal axis (Y, where setup X values land) without
            // any offset, unlike FlipVertical.
            _localScale = new Vector(_localScale.X, _localScale.Y * -1, _localScale.Z);
            UpdateTransform(GetTransform());
        }

        public void FlipVertical()
        {
            _localScale = new Vector(_localScale.X, _localScale.Y, _localScale.Z * -1);
            // Mirroring in Z swings the drawing to the other side of its origin, so it is shifted
            // back by one thickness in the new Z direction. With a thickness of 20 and a local Z
            // scale that has just become -1, the shift is 20 * -1 * -1 = +20. The thickness is
            // the shown one in millimetres, as the translation: it includes the current scale, so
            // flipping at 50 percent shifts by half the drawn height.
            double translateZ = _localTranslation.Z + _thicknessValue.Value * _localScale.Z * -1;
            _localTranslation = new Vector(_localTranslation.X, _localTranslation.Y, translateZ);
            // Publishes the mirrored matrix without checking for segments and without the
            // notification lock.
            UpdateTransform(GetTransform());
        }

        /// <summary>
        /// Keeps the segments and size but sets translation, rotation, scale and flips back to
        /// their defaults.
        /// </summary>
        public void ResetTransform()
        {
            using (NotificationLock.GetLockedScope())
            {
                ResetValues(false);
                // Pushes the identity, which matches the reset values, so the final matrix is
                // correct whatever the resets above triggered.
                UpdateTransform(new TransformationMatrix());
            }
        }

        /// <summary>
        /// Clears geometry and placement and locks the transform fields; clearing the list raises
        /// ValueChanged through its handler.
        /// </summary>
        public void ResetOverlay()
        {
            ResetValues();
            UpdateReadOnly(true);
            DxfFile = null;
        }

        /// <summary>
        /// Called by every setter; with no segments there is nothing to place, so it does nothing.
        /// </summary>
        private void UpdateTransformValueChanged()
        { 
            if (Segments.Any() == false)
            { 
                return;
            }

            UpdateTransform(GetTransform());
            // The shown size tracks scale: a 200 x 20 drawing at 50 percent shows width 100 and
            // thickness 10.
            _widthValue.SetValue(_dimensions.Width * (_scale.Value / 100.0));
            _thicknessValue.SetValue(_dimensions.Height * (_scale.Value / 100.0));
        }

        /// <summary>
        /// Forwards list changes so listeners follow geometry changes as well as matrix changes.
        /// </summary>
        private void _segments_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

#pragma warning disable CA1502 // Avoid excessive complexity
        /// <summary>
        /// The drawing lies in the YZ plane: TranslateX moves along Y, TranslateY along Z, and
        /// rotation turns about X, the plane's normal.
        /// </summary>
        private TransformationMatrix GetTransform()
        {
            // The DXF we measured has both a child and an ultrasonic coordinate system, and in the DXF the left surface of the specimen is the X-origin.
            // Since the movement directions for the child coordinate system are opposite to the ultrasonic coordinate system,
            // this leads to Translation and Rotation having an odd direction. If we write the code to be consistent with either of the two coordinate systems,
            // the user will have to keep in mind the direction that is not consistent with their coordinate system.
            // 
            // Therefore, since we determined that the user will want to view the DXF from the side rather than from within the specimen,
            // we will keep the ultrasonic coordinate system.
            TransformationMatrix translation = FoundationCLI.Geometry3D.TransformationMatrix.CreateTranslation(new Vector(0, _translateX.Value, _translateY.Value) + _localTranslation);
            // A positive angle turns about +X, as the ultrasonic view in the comment above sees
            // it.
            TransformationMatrix rotation = FoundationCLI.Geometry3D.TransformationMatrix.CreateRotationAroundArbitraryAxis(Angle.FromDegrees(_rotationAngle.Value), new Vector(1.0, 0.0, 0.0));
            // The percent scale and the mirror factors combine per axis: 50 percent with local
            // scale (1,-1,1) gives (0.5,-0.5,0.5).
            TransformationMatrix scale = FoundationCLI.Geometry3D.TransformationMatrix.CreateScale(new Vector((_scale.Value / 100.0) * _localScale.X, (_scale.Value / 100.0) * _localScale.Y, (_scale.Value / 100.0) * _localScale.Z));
            // The product order fixes whether scaling and rotation act about the drawing origin
            // before the move; changing it moves the result.
            return translation * rotation * scale;
        }
#pragma warning restore CA1502 // Avoid excessive complexity

        /// <summary>
        /// Rebuilds the overlay from saved setup data without reading any file, so DxfFile stays
        /// null afterwards.
        /// </summary>
        internal void ApplySetup(CustomWeldOverlaySetup setup)
        {
            // Reset first, so a null or empty setup leaves an empty, read-only overlay.
            ResetOverlay();
            if (setup?.Segments is null || !setup.Segments.Any())
            {
                return;
            }

            List<ISegment> segments = new List<ISegment>();
            foreach (SetupSegment segment in setup.Segments)
            {
                // No centre means a line; setup X maps to Y and setup Y to Z, with X fixed at 0.
                if (segment.Center is null)
                {
                    segments.Add(new LineSegment(new Point(0, segment.FirstPoint.X, segment.FirstPoint.Y), new Point(0, segment.SecondPoint.X, segment.SecondPoint.Y)));
                }
                else if (segment.IsCircle is not null && segment.Radius is not null)
                {
                    // A full circle from 0 to 360 degrees, which ExtractSetup detects again by its
                    // 360-degree span.
                    if (segment.IsCircle.Value == true)
                    {
                        segments.Add(new ArcSegment(new Point(0, segment.Center!.X, segment.Center.Y),
                            (double)segment.Radius, new Vector(1.0, 0.0, 0.0), new Vector(0.0, 0.0, 1.0),
                            Angle.FromDegrees(0), Angle.FromDegrees(360)));
                    }
                    else
                    {
                        // A partial arc from its two end points; a segment with a centre but no
                        // IsCircle or Radius is skipped.
                        segments.Add(new ArcSegment(new Point(0, segment.Center.X, segment.Center.Y),
                            (double)segment.Radius, new Vector(-1.0, 0.0, 0.0), new Vector(0.0, 1.0, 0.0),
                            new Point(0, segment.FirstPoint.X, segment.FirstPoint.Y),
                            new Point(0, segment.SecondPoint.X, segment.SecondPoint.Y)));
                    }
                }
            }

            // Mirror factors and offset are restored as saved, so flips made before saving carry
            // over.
            _localTranslation = new Vector(setup.LocalTranslation.X, setup.LocalTranslation.Y, setup.LocalTranslation.Z);
            _localScale = new Vector(setup.LocalScale.X, setup.LocalScale.Y, setup.LocalScale.Z);
            _dimensions = new System.Windows.Size(setup.Width, setup.Thickness);
            _widthValue.SetValue(setup.Width * (setup.Scale / 100.0));
            // The setup holds unscaled sizes: width 200 at scale 50 gives a shown width of 100.
            _thicknessValue.SetValue(setup.Thickness * (setup.Scale / 100.0));
            _translateX.SetValue(setup.Translation.X);
            _translateY.SetValue(setup.Translation.Y);
            _translateZ.SetValue(setup.Translation.Z);
            _rotationAngle.SetValue(setup.Rotation);
            _scale.SetValue(setup.Scale);

            // Segments are swapped in after the values are set, so setter calls meet an empty list
            // and return early, and the matrix is built once below.
            _segments.Swap(segments);
            // If every saved segment was skipped the list is empty and IsValid stays false, but
            // the transform fields are still opened.
            _isValid.SetValue(segments.Any());
            UpdateTransform(GetTransform());
            UpdateReadOnly(false);
        }

        /// <summary>
        /// The inverse of ApplySetup; with no segments it returns null in place of a setup.
        /// </summary>
        internal CustomWeldOverlaySetup ExtractSetup()
        {
            if (Segments.Any() == false)
            {
                return null!;
            }

            var setupSegments = new SetupSegment[Segments.Count];
            for (int i = 0; i < Segments.Count; i++)
            {
                ISegment segment = Segments[i];
                // Only lines and arcs are written; any other segment type leaves a null entry in
                // the array.
                if (segment is LineSegment lineSegment)
                {
                    setupSegments[i] = new SetupSegment()
                    {
                        FirstPoint = new SetupPoint()
                        {
                            X = lineSegment.FirstPoint.Y,
                            Y = lineSegment.FirstPoint.Z
                        },
                        SecondPoint = new SetupPoint()
                        {
                            X = lineSegment.SecondPoint.Y,
                            Y = lineSegment.SecondPoint.Z
                        }
                    };
                }
                else if (segment is ArcSegment arcSegment)
                {
                    // A span of about 360 degrees is saved as a circle with only centre and
                    // radius; other arcs keep their end points.
                    if (Comparison.AreApproximatelyEqual(Math.Abs(arcSegment.LastAngle.Degrees - arcSegment.FirstAngle.Degrees), 360))
                    {
                        setupSegments[i] = new SetupSegment()
                        {
                            Center = new SetupPoint()
                            {
                                X = arcSegment.Centroid.Y,
                                Y = arcSegment.Centroid.Z
                            },
                            Radius = arcSegment.Radius,
                            IsCircle = true
                        };
                    }
                    else
                    {
                        setupSegments[i] = new SetupSegment()
                        {
                            Center = new SetupPoint()
                            {
                                X = arcSegment.Centroid.Y,
                                Y = arcSegment.Centroid.Z
                            },
                            FirstPoint = new SetupPoint()
                            {
                                X = arcSegment.FirstPoint.Y,
                                Y = arcSegment.FirstPoint.Z
                            },
                            SecondPoint = new SetupPoint()
                            {
                                X = arcSegment.SecondPoint.Y,
                                Y = arcSegment.SecondPoint.Z
                            },
                            Radius = arcSegment.Radius,
                            IsCircle = false
                        };
                    }
                }
            }

            // Sizes are saved unscaled, and translations come from the millimetre bounded values
            // rather than the display properties, whose unit follows the distance-unit choice.
            return new CustomWeldOverlaySetup()
            {
                Width = _dimensions.Width,
                Thickness = _dimensions.Height,
                Segments = setupSegments,
                LocalScale = new SetupVector()
                {
                    X = _localScale.X,
                    Y = _localScale.Y,
                    Z = _localScale.Z
                },
                LocalTranslation = new SetupVector()
                {
                    X = _localTranslation.X,
                    Y = _localTranslation.Y,
                    Z = _localTranslation.Z
                },
                Translation = new SetupVector()
                {
                    X = _translateX.Value,
                    Y = _translateY.Value,
                    Z = _translateZ.Value
                },
                Rotation = RotationAngle.Value,
                Scale = Scale.Value
            };
        }

    }
}
