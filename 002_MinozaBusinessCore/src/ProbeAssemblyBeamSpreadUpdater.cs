/*
 * Keeps the beam spread updater of each phased-array conventional context group pointed at the
 * conventional pitch-catch probe assembly related to that group. It makes a full pass over all
 * context groups at construction. It makes another full pass whenever either the probe-assembly
 * list or the context-group list raises CollectionChanged. Groups of other types are skipped.
 * Dispose removes both subscriptions.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using System.Collections.Specialized;
using System;
using Minoza.BusinessCore.Conventional;
namespace Minoza.BusinessCore
{
    internal sealed class ProbeAssemblyBeamSpreadUpdater : IDisposable
    {
        private readonly IObservableReadOnlyList<IConventionalPitchCatchProbeAssembly> _probeAssemblies;
        private readonly IContextGroupList _contextGroupList;

        public ProbeAssemblyBeamSpreadUpdater(IObservableReadOnlyList<IConventionalPitchCatchProbeAssembly> probeAssemblies, IContextGroupList contextGroupList)
        {
            // Both lists are required, because Update enumerates one and Subscribe attaches
            // handlers to both.
            probeAssemblies.ThrowIfNull(nameof(probeAssemblies));
            contextGroupList.ThrowIfNull(nameof(contextGroupList));

            _probeAssemblies = probeAssemblies;
            _contextGroupList = contextGroupList;

            // Applying the current state before subscribing means existing groups are set up even
            // if neither list changes later.
            Update();
            Subscribe();
        }

        public void Dispose()
        {
            Unsubscribe();
        }

        private void Update()
        {
            // Every group is processed again on each pass, whatever changed. This way a change in
            // either list, such as a removed assembly, also refreshes groups the change did not
            // touch.
            foreach (var contextGroup in _contextGroupList)
            {
                Update(contextGroup);
            }
        }

        private void Subscribe()
        {
            _probeAssemblies.CollectionChanged += OnProbeAssembliesOnCollectionChanged;
            _contextGroupList.CollectionChanged += OnContextGroupListOnCollectionChanged;
        }

        /// <summary>
        /// Handlers are removed from the same two lists they were added to. After Dispose, later
        /// list changes no longer trigger passes.
        /// </summary>
        private void Unsubscribe()
        {
            _probeAssemblies.CollectionChanged -= OnProbeAssembliesOnCollectionChanged;
            _contextGroupList.CollectionChanged -= OnContextGroupListOnCollectionChanged;
        }

        /// <summary>
        /// The event arguments are ignored. Any add, remove or reset in either list leads to a full
        /// pass.
        /// </summary>
        private void OnProbeAssembliesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Update();
        }

        private void OnContextGroupListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Update();
        }

        private void Update(IContextGroup contextGroup)
        {
            // Only PhasedArrayConventionalContextGroup instances have their beam spread updater
            // set. Every other group type returns here unchanged.
            if (!(contextGroup is PhasedArrayConventionalContextGroup phasedArrayContextGroup))
            {
                return;
            }
            Update(phasedArrayContextGroup);
        }

        private void Update(PhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup)
        {
            var assemblyRelatedToGroup = phasedArrayConventionalContextGroup.FindConventionalPitchCatchProbeAssemblyRelatedToGroup();
            // The pulser's positioning is the one passed on. When no related assembly is found,
            // both the assembly and the positioning are passed as null.
            var probePositioning = assemblyRelatedToGroup?.PulserPositioning;
            phasedArrayConventionalContextGroup.BeamCollection.BeamSpreadUpdater.SetProbeAssembly(assemblyRelatedToGroup, probePositioning);
        }
    }
}
