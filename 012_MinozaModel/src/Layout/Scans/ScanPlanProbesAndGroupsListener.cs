/*
 * Tracks probe wedge solids and groups, and calls the supplied updateAxis callback whenever one of
 * them changes. For each probe, it watches the top, side, end and transformation matrix of the
 * pulser wedge, and of the receiver wedge when there is one. For each group, it watches the
 * formation type and, for total focusing method groups, the computation zone. A change to either
 * collection, or to a formation type, discards and rebuilds the matching observers before calling
 * the callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Minoza.Model.Probe;
using Minoza.Model.Tool;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.Layout.Scans
{
    public sealed class ScanPlanProbesAndGroupsListener : IDisposable
    {
        private IObservableReadOnlyList<IProbeSolids> _probes;
        private IObservableReadOnlyList<IGroup> _groups;
        /// <summary>
        /// Listen to properties of probes
        /// </summary>
        private readonly PropertyChangedActionTriggerCollection _probeObservers = new PropertyChangedActionTriggerCollection();
        private readonly PropertyChangedActionTriggerCollection _groupsObservers = new PropertyChangedActionTriggerCollection();
        /// <summary>
        /// Remembers every zone that was subscribed, so handlers can be removed even after a
        /// group's formation type has changed.
        /// </summary>
        private readonly List<IComputationZone> _computationZones = new List<IComputationZone>();
        private Action _updateAxis;

        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        public void BindToConfiguration(IObservableReadOnlyList<IProbeSolids> probes, IObservableReadOnlyList<IGroup> groups, Action updateAxis)
        {
            // Unbinding first lets BindToConfiguration be called again without stacking handlers.
            UnbindFromConfiguration();
            _probes = probes;
            _groups = groups;
            _updateAxis = updateAxis;

            // Item observers are built before the collection events are hooked.
            BindToProbes();
            BindToGroups();

            _probes.CollectionChanged += OnProbesCollectionChanged;
            _groups.CollectionChanged += OnGroupsCollectionChanged;
        }

        public void UnbindFromConfiguration()
        {
            if (_probes != null)
            {
                _probes.CollectionChanged -= OnProbesCollectionChanged;
            }

            if (_groups != null)
            {
                _groups.CollectionChanged -= OnGroupsCollectionChanged;
            }

            UnbindFromProbes();
            UnbindFromGroups();

            _probes = null;
            _groups = null;
        }

        /// <summary>
        /// Any change to the collection rebuilds all probe observers rather than adjusting only the
        /// affected items.
        /// </summary>
        private void OnProbesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BindToProbes();
            Update();
        }

        private void OnGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BindToGroups();
            Update();
        }

        private void BindToGroups()
        {
            // Clears old observers and zone handlers first, so repeated calls never leave
            // duplicates.
            UnbindFromGroups();
            foreach (IGroup group in _groups)
            {
                IFormationSettings settings = group.FormationSettings;
                _groupsObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(settings.Type, OnFormationTypeChanged));
                
                // Only total focusing method groups have their computation zone watched. Because a
                // formation type change calls BindToGroups again, the zone subscription follows
                // the current type.
                if (settings.Type.Value == FormationType.TotalFocusingMethod)
                {
                    IComputationZone computationZone = group.FormationSettings.TotalFocusingMethod.Value.ComputationZone;
                    _computationZones.Add(computationZone);
                    computationZone.ComputationZoneChanged += OnComputationZoneChanged;
                }
            }
        }

        private void OnComputationZoneChanged(object sender, EventArgs e)
        {
            Update();
        }

        private void OnFormationTypeChanged(FormationType formationType)
        {
            BindToGroups();
            Update();
        }

        private void BindToProbes()
        {
            UnbindFromProbes();
            foreach (IProbeSolids probe in _probes)
            {
                // Null entries in the probe list are skipped.
                if (probe != null)
                {
                    _probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.PulserWedgeSolid.Top, _ => Update()));
                    _probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.PulserWedgeSolid.Side, _ => Update()));
                    _probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.PulserWedgeSolid.End, _ => Update()));
                    _probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.PulserWedgeSolid.TransformationMatrix, _ => Update()));
                    // The receiver wedge is optional; when present, it gets the same four
                    // observers as the pulser wedge.
                    if (probe.ReceiverWedgeSolid != null)
                    {
                        _probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.ReceiverWedgeSolid.Top, _ => Update()));
                        _probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.ReceiverWedgeSolid.Side, _ => Update()));
                        _probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.ReceiverWedgeSolid.End, _ => Update()));
                        _probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.ReceiverWedgeSolid.TransformationMatrix, _ => Update()));
                    }
                }
            }
        }

        private void UnbindFromGroups()
        {
            // Stops the formation type triggers, then detaches each remembered zone handler before
            // forgetting the zones.
            _groupsObservers.ClearAndStopAllListening();
            foreach (IComputationZone computationZone in _computationZones)
            {
                computationZone.ComputationZoneChanged -= OnComputationZoneChanged;
            }
            _computationZones.Clear();
        }

        private void UnbindFromProbes()
        {
            _probeObservers.ClearAndStopAllListening();
        }

        private void Update()
        {
            // Every kind of change leads to this single callback, which is invoked with no details
            // about what changed.
            _updateAxis();
        }
    }
}
