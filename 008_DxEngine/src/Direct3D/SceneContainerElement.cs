/*
 * A WPF panel that hosts a RendererElement running on its own STA thread with its own dispatcher,
 * shown here through a HostVisual. AttachScene creates the HostVisual and starts that thread, then
 * blocks until the thread has built the renderer. DetachScene shuts down the thread's dispatcher
 * and disposes the renderer. Layout and visibility changes are posted to the renderer's thread
 * without waiting. Mouse and key events are sent synchronously, with the pointer position passed
 * in the renderer's Tag. A counter of pending operations on that dispatcher lets mouse moves be
 * dropped when the renderer falls behind. An optional Child element is hosted next to the
 * HostVisual.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;

namespace DxEngine.Direct3D
{
    [ContentProperty("Child")]
    public class SceneContainerElement : Panel, ISceneRenderTarget, IDisposable
    {
        /// <summary>
        /// Once this many operations are pending on the renderer's dispatcher, CanDispatch returns
        /// false and mouse moves are dropped.
        /// </summary>
        private const int MaximumDispatcherQueueActions = 5;
        /// <summary>
        /// Connects this panel's tree to the renderer's tree, which lives on the worker thread.
        /// </summary>
        private HostVisual _hostVisual;
        private RendererElement _rendererElement;
        private D3D11 _attachedScene;
        /// <summary>
        /// Operations posted to the renderer's dispatcher that have not yet completed or been
        /// aborted. Hooks on that thread change it through Interlocked.
        /// </summary>
        private int _dispatcherQueueCount;
        private bool _isDisposed;

        private UIElement _child;
        /// <summary>
        /// The setter swaps the visual child only; Child is never added as a logical child through
        /// AddLogicalChild.
        /// </summary>
        public UIElement Child 
        {
            get
            {
                return _child;
            }

            set
            {
                if (_child != null)
                {
                    RemoveVisualChild(_child);
                }

                _child = value;

                if (_child != null)
                {
                    AddVisualChild(_child);
                }
            }
        }

        /// <summary>
        /// Must agree with GetVisualChild: 2 when Child and the host visual are both set, 0 when
        /// neither is, otherwise 1.
        /// </summary>
        protected override int VisualChildrenCount 
        {
	        get 
            { 
                if (Child != null && _hostVisual != null) 
                    return 2;
                if (Child == null && _hostVisual == null)
                    return 0;
                return 1; 
            }
        }

        protected override IEnumerator LogicalChildren 
        {
	        get 
            {
                if (Child != null)
                    yield return Child;
                if (_hostVisual != null)
                    yield return _hostVisual; 
            }
        }

        /// <summary>
        /// Set to this panel when it loads.
        /// </summary>
        public ISceneRenderTarget RenderTarget { get { return (ISceneRenderTarget)GetValue(RenderTargetProperty); } set { SetValue(RenderTargetProperty, value); } }

        public static readonly DependencyProperty RenderTargetProperty = DependencyProperty.Register("RenderTarget", typeof(ISceneRenderTarget), typeof(SceneContainerElement), new PropertyMetadata());

        public SceneContainerElement()
        {
            // A transparent brush, not null, makes the whole panel hit-testable, so it receives
            // the input it forwards.
            Background = new SolidColorBrush(Colors.Transparent);
            IsVisibleChanged += UiElement_IsVisibleChanged;

            Loaded += (sender, e) =>
                            {
                                RenderTarget = this;
                            };
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaching shuts down the renderer's thread and disposes the renderer, and with it the
        /// scene.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            if (disposing)
            {
                DetachScene();
                _hostVisual = null;
                _rendererElement = null;
            }
        }

        /// <summary>
        /// With a Child, index 0 is the Child and index 1 is the host visual; without one, only
        /// index 0 (the host visual) is valid. Any other index throws.
        /// </summary>
        protected override Visual GetVisualChild(int index) 
        {
            if (Child != null)
            {
                switch (index)
                {
                    case 0:
                        return Child;
                    case 1:
                        return _hostVisual;
                }
            }
            else if (index == 0)
            {
                return _hostVisual;
            }
            throw new IndexOutOfRangeException("index");
        }

        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            base.ArrangeOverride(finalSize);

            // Child belongs to this thread and is arranged directly.
            if (Child != null)
                Child.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));

            // The renderer belongs to another thread, so its layout calls must run on its
            // dispatcher. The local copy keeps the lambda working if the field is cleared
            // meanwhile.
            var rendererElement = _rendererElement;
            if (rendererElement != null)
            {
                // BeginInvoke does not wait; Send is the highest dispatcher priority.
                rendererElement.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                {
                    rendererElement.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
                }));
            }

            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (Child != null)
                Child.Measure(availableSize);

            // Uses the same rounding and unconstrained check as RendererElement.MeasureOverride.
            var width = (int)Math.Ceiling(availableSize.Width);
            var height = (int)Math.Ceiling(availableSize.Height);
            // unconstrained measure
            if (width < 0 || height < 0)
                return Size.Empty;

            var rendererElement = _rendererElement;
            if (rendererElement != null)
            {
                rendererElement.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                {
                    // The renderer is measured with the unrounded available size, on its own
                    // thread.
                    rendererElement.Measure(availableSize);
                }));
            }

            return new Size(width, height);
        }

        protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            // The position is taken relative to this panel on this thread, then handed over in
            // Tag, because the event is raised on the renderer's element.
            var pos = e.GetPosition(this);
            var rendererElement = _rendererElement;
            if (rendererElement != null)
            {
                // Invoke blocks until the renderer's thread has raised the event.
                rendererElement.Dispatcher.Invoke(DispatcherPriority.Send,
                                                  new Action(() =>
                                                                 {
                                                                     rendererElement.Tag = pos;
                                                                     rendererElement.RaiseEvent(e);
                                                                 }));
            }
            // Captures the mouse so moves and the button release keep arriving when the pointer
            // leaves the panel.
            System.Windows.Input.Mouse.Capture(this);
        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            // Drops the move while 5 or more operations are pending, so fast pointer motion cannot
            // pile up behind slow frames.
            if (CanDispatch() == false)
                return;

            var pos = e.GetPosition(this);
            var rendererElement = _rendererElement;
            if (rendererElement != null)
            {
                rendererElement.Dispatcher.Invoke(DispatcherPriority.Send,
                                                  new Action(() =>
                                                                 {
                                                                     rendererElement.Tag = pos;
                                                                     rendererElement.RaiseEvent(e);
                                                                 }));
            }
        }

        protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            // Capture taken in OnMouseDown is released first.
            System.Windows.Input.Mouse.Capture(null);

            var pos = e.GetPosition(this);
            var rendererElement = _rendererElement;
            if (rendererElement != null)
            {
                rendererElement.Dispatcher.Invoke(DispatcherPriority.Send,
                                                  new Action(() =>
                                                                 {
                                                                     rendererElement.Tag = pos;
                                                                     rendererElement.RaiseEvent(e);
                                                                 }));
            }
        }

        protected override void OnMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
        {
            var pos = e.GetPosition(this);
            var rendererElement = _rendererElement;
            if (rendererElement != null)
            {
                rendererElement.Dispatcher.Invoke(DispatcherPriority.Send,
                                                  new Action(() =>
                                                                 {
                                                                     rendererElement.Tag = pos;
                                                                     rendererElement.RaiseEvent(e);
                                                                 }));
            }
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            var pos = e.GetPosition(this);
            var rendererElement = _rendererElement;
            if (rendererElement != null)
            {
                var dispatcher = rendererElement.Dispatcher;
                // Unlike the other handlers, this one checks the dispatcher for null before
                // invoking.
                if (dispatcher != null)
                    dispatcher.Invoke(DispatcherPriority.Send,
                                          new Action(() =>
                                          {
                                              rendererElement.Tag = pos;
                                              rendererElement.RaiseEvent(e);
                                          }));
            }
        }

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Key events carry no position, so Tag keeps its last mouse value.
            var rendererElement = _rendererElement;
            if (rendererElement != null)
            {
                rendererElement.Dispatcher.Invoke(DispatcherPriority.Send,
                                                  new Action(() =>
                                                                 {
                                                                     rendererElement.RaiseEvent(e);
                                                                 }));
            }
        }

        protected override void OnKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            var rendererElement = _rendererElement;
            if (rendererElement != null)
            {
                rendererElement.Dispatcher.Invoke(DispatcherPriority.Send,
                                                  new Action(() =>
                                                                 {
                                                                     rendererElement.RaiseEvent(e);
                                                                 }));
            }
        }

        /// <summary>
        /// Only one scene at a time: a second call throws until DetachScene. The call blocks until
        /// the renderer exists on its thread.
        /// </summary>
        public void AttachScene(D3D11 scene)
        {
            if (_attachedScene != null)
                throw new InvalidOperationException(string.Format("A scene is already attached. Call {0}() to detach the currently attached scene.", "DetachScene"));
            _attachedScene = scene;
            CreateUiContentElement();
        }

        /// <summary>
        /// If no renderer exists, DestroyRendererElement returns early and only the scene reference
        /// is cleared.
        /// </summary>
        public void DetachScene()
        {
            _attachedScene = null;
            DestroyRendererElement();
        }

        private void CreateUiContentElement()
        {
            _hostVisual = new HostVisual();
            AddLogicalChild(_hostVisual);
            AddVisualChild(_hostVisual);

            // A background thread does not keep the process alive. WPF elements need an STA
            // thread.
            var thread = new System.Threading.Thread(CreateUiContentElementWorkerThread) { IsBackground = true };
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();

            // Waits until the worker has stored _rendererElement, so layout and input that follow
            // find the renderer.
            _resetEvent.WaitOne();

            // Starts a new layout pass, which forwards the size to the new renderer.
            InvalidateMeasure();
        }

        private void DestroyRendererElement()
        {
            var rendererElement = _rendererElement;
            if (rendererElement == null)
                return;

            RemoveLogicalChild(_hostVisual);
            RemoveVisualChild(_hostVisual);

            // Ending the renderer's dispatcher makes Dispatcher.Run return on the worker. The
            // worker then leaves its using block and disposes the presentation source.
            rendererElement.Dispatcher.InvokeShutdown();
            rendererElement.Dispose();
            _rendererElement = null;
            _hostVisual = null;
        }

        /// <summary>
        /// Signalled once by each worker thread after it has stored its renderer.
        /// </summary>
        private readonly AutoResetEvent _resetEvent = new AutoResetEvent(false);

        private void CreateUiContentElementWorkerThread()
        {
            if (_hostVisual == null)
                return;

            // Built on the worker thread, so the VisualTarget belongs to this thread and links its
            // tree to the HostVisual.
            using (var source = new VisualTargetPresentationSource(_hostVisual))
            {
                // Built here, so the renderer captures this thread's dispatcher as its own.
                RendererElement rendererElement = new RendererElement(_attachedScene);
                _rendererElement = rendererElement;
                // Resets the count for the new renderer's dispatcher; the three hooks below keep
                // it up to date.
                _dispatcherQueueCount = 0;
                rendererElement.Dispatcher.Hooks.OperationPosted +=
                    (o, e) => { Interlocked.Increment(ref _dispatcherQueueCount); };

                rendererElement.Dispatcher.Hooks.OperationCompleted +=
                    (o, e) => { Interlocked.Decrement(ref _dispatcherQueueCount); };

                rendererElement.Dispatcher.Hooks.OperationAborted +=
                    (o, e) => { Interlocked.Decrement(ref _dispatcherQueueCount); };

                // Signalled before RootVisual is set, so AttachScene can return while the root is
                // still being attached.
                _resetEvent.Set();
                source.RootVisual = rendererElement;

                // Handles this thread's queue until InvokeShutdown from DestroyRendererElement.
                Dispatcher.Run();
            }
        }

        private bool CanDispatch()
        {
            return _dispatcherQueueCount < MaximumDispatcherQueueActions;
        }

        private void UiElement_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var rendererElement = _rendererElement;
            if (rendererElement != null)
            {
                rendererElement.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                {
                    // False maps to Hidden, not Collapsed.
                    rendererElement.Visibility = ((bool)e.NewValue) ? Visibility.Visible : Visibility.Hidden;
                }));
            }
        }
    }
}
