/*
 * Publishes a start value and a range value, both taken from a context collection, as two numeric
 * properties bound onto an axis, and refreshes them whenever the collection changes. Bind
 * subscribes to the collection and lets the subclass read it through UpdateContextCollection. It
 * then builds the two bounded values with the subclass factories, wraps each in a property and
 * hands both to the axis. Unbind reverses this. A collection change re-runs
 * UpdateContextCollection and then raises change notifications on both values, so listeners
 * re-read them after the subclass state is updated.
 */
using System;
using System.Collections.Specialized;
using Minoza.Model.Layout.Axes;
using Minoza.Model.UltrasoundTechnology;
using BaseUtil.Net;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;

namespace Minoza.Model.Layout.Scans
{
    internal abstract class ContextAxisBinder: IDisposable
    {
        /// <summary>
        /// The watched collection is only subscribed to here and is never disposed by this class.
        /// </summary>
        private readonly IContextCollection _contextCollection;
        /// <summary>
        /// These four fields are null until Bind and again after Unbind. OnContextCollectionChanged
        /// dereferences the two values directly.
        /// </summary>
        private BoundedValue<double> _startValue;
        private BoundedValue<double> _rangeValue;
        private NumericProperty<double> _startProperty;
        private NumericProperty<double> _rangeProperty;

        private readonly IInternalAxis _boundAxis;

        protected ContextAxisBinder(IInternalAxis axisToBind, IContextCollection contextCollection)
        {
            _boundAxis = axisToBind;

            _contextCollection = contextCollection;
        }

        public void Bind()
        {
            _contextCollection.CollectionChanged += OnContextCollectionChanged;

            // Runs before the values are created, so CreateStartValue and CreateRangeValue see
            // state already computed from the current collection.
            UpdateContextCollection(_contextCollection);

            Action<string> diagnosticTrace = Diagnostic.DiagnosticSingleton.HandlePropertyLogging;
            // One builder instance serves both values. The property builder below is reused the
            // same way, with Reset before each build so the first build's source does not carry
            // into the second.
            var boundedValueBuilder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(logHandler: diagnosticTrace, 
                                                                                                       message: nameof(Bind));
            _startValue = CreateStartValue(boundedValueBuilder);
            _rangeValue = CreateRangeValue(boundedValueBuilder);

            var numericPropertyBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(logHandler: diagnosticTrace,
                                                                                                                 message: nameof(Bind));
                _startProperty = numericPropertyBuilder.Reset()
                                                             .SetSourceValue(_startValue)
                                                             .BuildResult(nameof(ContextAxisBinder) + "_Start");
                _rangeProperty = numericPropertyBuilder.Reset()
                                                              .SetSourceValue(_rangeValue)
                                                              .BuildResult(nameof(ContextAxisBinder) + "_Range");

            _boundAxis.BindAll(_startProperty, _rangeProperty);
        }

        /// <summary>
        /// Can run before Bind or twice. The null-conditional disposes skip values never created,
        /// and nulling the fields keeps a second call from disposing them again.
        /// </summary>
        public void Unbind()
        {
            // The axis is released before the properties it holds are disposed.
            _boundAxis.UnbindAll();
            _startProperty?.Dispose();
            _rangeProperty?.Dispose();

            _startValue?.Dispose();
            _rangeValue?.Dispose();

            _startProperty = null;
            _rangeProperty = null;

            _startValue = null;
            _rangeValue = null;

            _contextCollection.CollectionChanged -= OnContextCollectionChanged;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finalizer path (disposing false) does nothing here.
                Unbind();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void UpdateContextCollection(IContextCollection contextCollection);

        protected abstract BoundedValue<double> CreateStartValue(BoundedValueBuilder<double> builder);

        protected abstract BoundedValue<double> CreateRangeValue(BoundedValueBuilder<double> builder);

        private void OnContextCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The subclass refreshes first, so the notifications raised next announce
            // already-updated state.
            UpdateContextCollection(_contextCollection);

            _startValue.NotifyValuePropertyChanged();
            _rangeValue.NotifyValuePropertyChanged();
        }
    }
}
