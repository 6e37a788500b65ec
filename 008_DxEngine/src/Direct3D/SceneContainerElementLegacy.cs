using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace DxEngine.Direct3D {
    /// <summary>
    /// A Microsoft WPF user control that, when placed on a view, automatically shows 3-dimensional scene content.
    /// </summary>
    public abstract class SceneContainerElementLegacy : SceneContainerElement {
        /// <summary>
        /// A scene being rendered in this WPF element.
        /// </summary>
        private D3D11 _scene;

        /// <summary>
        /// Filled on the UI thread at each Loaded; keyed by DependencyProperty so render-thread
        /// code can read values without calling GetValue.
        /// </summary>
        private readonly Dictionary<DependencyProperty, object> _cachedDependencyPropertiesValues =
            new Dictionary<DependencyProperty, object>();

        /// <summary>
        /// A new instance of the SceneContainerElement class.
        /// </summary>
        protected SceneContainerElementLegacy() {
            Loaded += SceneContainerElement_Loaded;
            Unloaded += SceneContainerElement_Unloaded;
        }

        protected abstract D3D11 CreateScene();

        protected object GetCachedDependencyPropertyValue(DependencyProperty dependencyProperty) {
            // Throws KeyNotFoundException if the property was not found at the last Loaded, or if
            // Loaded has not run yet.
            return _cachedDependencyPropertiesValues[dependencyProperty];
        }

        /// <summary>
        /// Create cache of all DependencyPropertys for future use "member _cachedDependencyPropertiesValues". It helps
        /// access DependencyProperty in another thread, because default WPF method DependencyObject.GetValue fails 
        /// there.
        /// </summary>
        private void CacheDependencyProperties() {
            // Cleared first because Add throws on a duplicate key, and Loaded can fire again after
            // an Unloaded.
            _cachedDependencyPropertiesValues.Clear();

            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(GetType())) {
                DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(property);
                if (descriptor != null) {
                    // Stores a snapshot: later changes to the property are not seen until the next
                    // Loaded.
                    _cachedDependencyPropertiesValues.Add(descriptor.DependencyProperty, GetValue(descriptor.DependencyProperty));
                }
            }
        }

        /// <summary>
        /// When WPF SceneContainerElement is loaded, get the scene and start it rendering.
        /// </summary>
        /// <param name="sender">The SceneContainerElement being loaded.</param>
        /// <param name="e">The Routed Event Arguments.</param>
        private void SceneContainerElement_Loaded(object sender, RoutedEventArgs e) {
            CacheDependencyProperties();

            // A scene is created only when none exists; Unloaded resets it to null, so each load
            // after an unload builds a new one.
            if (_scene == null) {
                _scene = CreateScene();

                if (_scene == null) {
                    throw new InvalidOperationException("A scene is required to create a renderer element. Make sure CreateScene() does not return null.");
                }

                // Attached only once per load cycle, matched by the single DetachScene in
                // Unloaded.
                AttachScene(_scene);
            }
        }

        /// <summary>
        /// When the WPF SceneContainerElement is unloaded, detach the Scene object if there is one.
        /// </summary>
        /// <param name="sender">The SceneContainerElement being unloaded.</param>
        /// <param name="e">The Routed Event Arguments.</param>
        private void SceneContainerElement_Unloaded(object sender, RoutedEventArgs e) {
            DetachScene();
            // Cleared after detaching so the next Loaded creates and attaches a fresh scene rather
            // than reusing the old one.
            _scene = null;
        }
    }
}
