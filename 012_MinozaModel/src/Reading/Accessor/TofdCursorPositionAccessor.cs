/*
 * Converts a cursor position, or a cursor-pair delta, into a TOFD measurement through a converter
 * built from the group. Both public constructors chain to the private one, differing only in the
 * source property and the disposable they keep. A converter is created only when the group's
 * formation is TOFD and its probe assembly has a receiver. Without a converter, or when conversion
 * fails, the reading is NotApplicable. ZoneParams separately holds four numeric positions.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Position;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration.Tofd;

namespace Minoza.Model.Reading.Accessor
{
    internal sealed class TofdCursorPositionAccessor : NumericReadingAccessor, ITofdCursorPositionAccessor
    {
        private readonly IDisposable _disposableAccessor;
        private readonly TofdMeasurementValueConverter _converter;
        /// <summary>
        /// Set only by the single-position constructor; it stays null when the accessor is built
        /// from a pair.
        /// </summary>
        public IBoundedValue<double> BoundedValue { get; } 

        public TofdCursorPositionAccessor(IPositionAccessor positionAccessor, IInternalGroup group)
            : this(positionAccessor.Position, group)
        {
            // The private constructor runs first, so the base subscription and the converter
            // already exist when the owned accessor is stored.
            _disposableAccessor = positionAccessor;
            BoundedValue = positionAccessor.PositionValue;
        }

        public TofdCursorPositionAccessor(IPositionPairWithDelta positionDeltaAccessor, IInternalGroup group)
            : this(positionDeltaAccessor.Delta, group)
        {
            _disposableAccessor = positionDeltaAccessor;
        }

        private TofdCursorPositionAccessor(INumericProperty<double> positionProperty, IInternalGroup group) : base(positionProperty)
        {
            // Evaluated once at construction; later changes to formation or probe assembly do not
            // rebuild the converter.
            _converter = group.InternalFormationSettings.IsFormationTofd() && group.SourceProbeAssembly.Value.HasReceiver
                ? TofdMeasurementValueConverterFactory.Create(group)
                : null;
        }

        public override ReadingValue GetReadingValue()
        {
            // With no converter, TryConvert is not called, the status is NotApplicable and the
            // value stays 0.
            double outputValue = 0;
            bool isValidValue =  _converter?.TryConvert(Value, out outputValue, false) ?? false;

            return new ReadingValue
            {
                Status = isValidValue ? ReadingStatus.Normal : ReadingStatus.NotApplicable, 
                Value = outputValue, 
                BackgroundColor = Display.Colors.UltrasoundColors.Transparent
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _disposableAccessor.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Immutable holder of four numeric properties, each assigned once in the constructor.
    /// </summary>
    internal class ZoneParams
    {
        public INumericProperty<double> DepthReferencePosition
        {
            get;
        }

        public INumericProperty<double> DepthMeasurePosition
        {
            get;
        }

        public INumericProperty<double> IndexReferencePosition
        {
            get;
        }

        public INumericProperty<double> IndexMeasurePosition
        {
            get;
        }

        public ZoneParams(
            INumericProperty<double> depthReference,
            INumericProperty<double> depthMeasure, 
            INumericProperty<double> indexReference,
            INumericProperty<double> indexMeasure)
        {
            DepthReferencePosition = depthReference;
            DepthMeasurePosition = depthMeasure;
            IndexReferencePosition = indexReference;
            IndexMeasurePosition = indexMeasure;
        }
    }
}
