/*
 * Mirrors the contexts of a group's active formation type into a local observable list, together
 * with a current-context value. The formation type decides the source collection, and the wrapper
 * subscribes to that collection's CollectionChanged event. A change of the type's Value, or any
 * change to the subscribed collection, reruns the same rebuild, which detaches from the old source
 * and attaches to the new one. TotalFocusingMethod clears everything and leaves no source. Dispose
 * removes both event subscriptions and disposes the list.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Tool
{
    public class ContextsWrapper : IDisposable
    {
        private readonly IGroup _group;
        private readonly SimpleValueProperty<IContext> _currentContext;
        private readonly BaseUtil.Net.Collections.LocalObservableList<IContext> _contexts;

        /// <summary>
        /// The collection currently mirrored and subscribed to, or null when the type is
        /// TotalFocusingMethod or maps to no collection.
        /// </summary>
        IContextCollection _contextsSource;

        public BaseUtil.Net.Collections.IObservableReadOnlyList<IContext> Contexts => _contexts;

        public IValueProperty<IContext> CurrentContext => _currentContext;

        public ContextsWrapper(IGroup group)
        {
            group.ThrowIfNull(nameof(group));

            _group = group;
            _contexts = new BaseUtil.Net.Collections.LocalObservableList<IContext>(null);
            // Both the list and the property must exist before UpdateContexts runs, because it
            // writes to each of them.
            _currentContext = CreateCurrentContextProperty();
            UpdateContexts();

            // The subscription is made after the first update, so the constructor runs the rebuild
            // only once.
            _group.FormationSettings.Type.PropertyChanged += OnGroupFormationTypeChanged;
        }

        public void Dispose()
        {
            if (_group?.FormationSettings?.Type != null)
            {
                _group.FormationSettings.Type.PropertyChanged -= OnGroupFormationTypeChanged;
            }

            if (_contextsSource != null)
            {
                _contextsSource.CollectionChanged -= OnContextsSourceCollectionChanged;
            }

            _contexts?.Dispose();
        }

        /// <summary>
        /// Creates the current context property.
        /// </summary>
        private static SimpleValueProperty<IContext> CreateCurrentContextProperty()
        {
            // The captured local is the property's only storage, so every instance gets its own
            // value.
            IContext currentContext = null;

            return new SimpleValueProperty<IContext>(() => currentContext, value => currentContext = value, () => false);
        }

        /// <summary>
        /// Updates the contexts according to the current formation type and listens to changes in its contexts.
        /// </summary>
        private void UpdateContexts()
        {
            FormationType currentFormationType = _group.FormationSettings.Type.Value;

            if (currentFormationType == FormationType.TotalFocusingMethod)
            {
                // TotalFocusingMethod has no context collection, so the current value and the list
                // are emptied, and the source is unsubscribed.
                CurrentContext.Value = null;
                _contexts.Clear();
                // The old source is detached from its CollectionChanged handler and dropped.
                if (_contextsSource != null)
                {
                    _contextsSource.CollectionChanged -= OnContextsSourceCollectionChanged;
                }

                _contextsSource = null;
                return;
            }

            // Detaching before reassigning keeps one subscription per source, even when a
            // collection change reselects the same collection.
            if (_contextsSource != null)
            {
                _contextsSource.CollectionChanged -= OnContextsSourceCollectionChanged;
            }

            // A null result from the default branch leaves the list, the current value and the
            // subscription untouched from the steps below.
            _contextsSource = GetContexts(_group, currentFormationType);

            if (_contextsSource != null)
            {
                // The current context is read from the source's own selector, before the list
                // contents are replaced.
                CurrentContext.Value = _contextsSource.ContextSelector.Contexts.Value;
                _contexts.Swap(_contextsSource);
                _contextsSource.CollectionChanged += OnContextsSourceCollectionChanged;
            }
        }

        /// <summary>
        /// Returns the observable contexts of a <see cref="IGroup"/> based on a valid <see cref="FormationType"/>
        /// </summary>
        /// <param name="group"><see cref="IGroup"/> to get the <see cref="IContextCollection"/> from</param>
        public static IContextCollection GetContexts(IGroup group)
        {
            FormationType currentFormationType = group.FormationSettings.Type.Value;
            return GetContexts(group, currentFormationType);
        }

        /// <summary>
        /// Returns the observable contexts of a <see cref="IGroup"/> based on a <see cref="FormationType"/>
        /// </summary>
        /// <param name="group"><see cref="IGroup"/> to get the <see cref="IContextCollection"/> from</param>
        /// <param name="formationType"><see cref="FormationType"/> determines the corresponding <see cref="IContextCollection"/></param>
        /// <returns></returns>
        private static IContextCollection GetContexts(IGroup group, FormationType formationType)
        {
            // Linear, LinearAtZero and CouplingCheck all read the linear formation's contexts.
            // Every other type not listed, including TotalFocusingMethod, yields null.
            switch (formationType)
            {
                case FormationType.Sectorial:
                    return group.FormationSettings.Sectorial.Value.Contexts;
                case FormationType.Linear:
                case FormationType.LinearAtZero:
                case FormationType.CouplingCheck:
                    return group.FormationSettings.Linear.Value.Contexts;
                case FormationType.Compound:
                    return group.FormationSettings.Compound.Value.Contexts;
                case FormationType.Custom:
                    return group.FormationSettings.Custom.Value.Contexts;
                case FormationType.Conventional:
                    return group.FormationSettings.Conventional.Value.Contexts;
                default:
                    return null;
            }
        }

        private void OnGroupFormationTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the Value property trigger a rebuild. Notifications about other
            // properties are ignored.
            if (e.PropertyName != "Value")
            {
                return;
            }

            UpdateContexts();
        }

        private void OnContextsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any kind of collection change, whether add, remove or reset, causes a full rebuild
            // of the list and the current context.
            UpdateContexts();
        }
    }
}
