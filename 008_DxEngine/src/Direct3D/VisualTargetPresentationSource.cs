/*
 * A presentation source whose composition target is a VisualTarget bound to a HostVisual, so a
 * tree built on one thread appears within another thread's tree. Setting RootVisual reports the
 * change to WPF and gives the new root a first layout.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Threading;

namespace DxEngine.Direct3D
{
    /// <summary>
    /// Presentation source that works with HostVisual.
    /// </summary>
    public class VisualTargetPresentationSource : PresentationSource, IDisposable
    {
        private readonly VisualTarget _visualTarget;
        
        private bool _isDisposed;
        
        public override bool IsDisposed
        {
            get { return _isDisposed; }
        }

        public VisualTargetPresentationSource(HostVisual hostVisual)
        {
            _visualTarget = new VisualTarget(hostVisual);
        }

        public override System.Windows.Media.Visual RootVisual
        {
            get { return _visualTarget.RootVisual; }
            set 
            { 
                var oldRoot = _visualTarget.RootVisual;
                _visualTarget.RootVisual = value;

                RootChanged(oldRoot, value);

                // kickstart layout for Visual
                var root = value as UIElement;
                if (root != null)
                {
                    // Measures at 1 x 1 and arranges at the desired size; the real size arrives
                    // later through forwarded layout.
                    root.Measure(new Size(1,1));
                    root.Arrange(new Rect(root.DesiredSize));
                }
            }
        }

        protected override CompositionTarget GetCompositionTargetCore()
        {
            return (_visualTarget);
        }

        public void Dispose()
        {
            // Detaches the source before marking it disposed.
            RemoveSource();
            _isDisposed = true;
        }
    }
}
