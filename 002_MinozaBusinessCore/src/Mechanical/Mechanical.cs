/*
 * Looks up probe assemblies and probe positionings across the phased-array and conventional
 * technologies, trying the phased-array technology first and falling back to the conventional one.
 * The two technologies are supplied through setters after construction, and lookups dereference
 * them, so both must be set first. Cloning and resetting handle the transmitter side (receiver
 * false) and the receiver side (true) separately. It also holds the digital input configurations
 * and a flag set from outside.
 */
using System.Collections.Generic;
using System.Threading;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.DigitalInput;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Setup;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Mechanical
{
    internal sealed class Mechanical : IMechanical
    {
        private IPhasedArrayTechnology _paTechnology;
        private IConventionalTechnology _conventionalTechnology;
        private bool _mustUpdateGroupOnPcsChanges;

        public IReadOnlyList<DigitalInputConfig> DigitalInputs { get; }
        IReadOnlyList<IDigitalInputConfig> IMechanical.DigitalInputs => DigitalInputs;

        /// <summary>
        /// Captures the SynchronizationContext current on the constructing thread; this is null if
        /// that thread has none.
        /// </summary>
        public IDigitalInputCommandFactory DigitalInputFactory { get; } = new DigitalInputCommandFactory(SynchronizationContext.Current);


        public bool MustUpdateGroupOnPcsChanges => _mustUpdateGroupOnPcsChanges;

        

        public Mechanical(IReadOnlyList<DigitalInputConfig> digitalInputs)
        {
            // A null list is rejected; the technologies are not passed here and stay unset until
            // their setters run.
            DigitalInputs = digitalInputs ?? throw new System.ArgumentNullException(nameof(digitalInputs));
        }

        public void SetPhasedArrayTechnology(IPhasedArrayTechnology phasedArrayTechnology)
        {
            _paTechnology = phasedArrayTechnology;
        }
        
        public void SetConventionalTechnology(IConventionalTechnology conventionalTechnology)
        {
            _conventionalTechnology = conventionalTechnology;
        }

        /// <summary>
        /// Returns null when no conventional assembly matches the group's probe assembly
        /// identifier.
        /// </summary>
        public IConventionalProbeAssemblyParameters FindConventionalProbeAssemblyRelatedToGroup(IContextGroup group)
        {
            var contextGroupProbeAssemblyIdentifier = group.ProbeAssemblyIdentifier;
            var conventionalProbeAssembly = GetConventionalProbeAssembly(contextGroupProbeAssemblyIdentifier);
            return conventionalProbeAssembly?.ProbeAssemblyParameters;
        }
        
        public IPhasedArrayProbeAssembly GetPhasedArrayProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // The boolean result is ignored, so the caller gets whatever the out parameter holds
            // after the lookup.
            _paTechnology.TryGetProbeAssembly(probeAssemblyIdentifier, out IPhasedArrayProbeAssembly assembly);
            return assembly;
        }
        
        public IConventionalProbeAssembly GetConventionalProbeAssembly(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // The phased-array technology is asked first for a conventional assembly under this
            // identifier; only if that fails is the conventional technology searched.
            if (_paTechnology.TryGetProbeAssembly(probeAssemblyIdentifier, out IConventionalProbeAssembly assembly))
            {
                return assembly;
            }

            _conventionalTechnology.TryGetProbeAssembly(probeAssemblyIdentifier,out var conventionalAssembly);
            return conventionalAssembly;
        }

        public bool TryGetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool ofReceiver, out IProbePositioning positioning)
        {
            // A null identifier returns false without touching either technology.
            if (probeAssemblyIdentifier == null)
            {
                positioning = null;
                return false;
            }

            // The phased-array result wins; the conventional technology is queried only when it
            // returns null.
            var pos = _paTechnology.GetProbePositioning(probeAssemblyIdentifier, ofReceiver) ?? _conventionalTechnology.GetProbePositioning(probeAssemblyIdentifier, ofReceiver);
            positioning = pos;
            return pos != null;
        }

        public void ClearDigitalInputs()
        {
            foreach (DigitalInputConfig digitalInput in DigitalInputs)
            {
                digitalInput.Command.SetValue(null);
            }
        }

        public void SetMustUpdateGroupOnPcsChanges(bool value)
        {
            _mustUpdateGroupOnPcsChanges = value;
        }

        /// <summary>
        /// Both sides are copied, then the destination assembly's parameters are rebuilt from its
        /// positionings. A conventional match returns before the phased-array lookup, so at most
        /// one assembly is updated.
        /// </summary>
        public void CloneProbePositioning(ProbeAssemblyIdentifier from, ProbeAssemblyIdentifier to)
        {
            CloneProbePositioning(from, to, false);
            CloneProbePositioning(from, to, true);

            var toConventional = GetConventionalProbeAssembly(to);
            if (toConventional != null)
            {
                toConventional.ProbeAssemblyParameters.UpdateFromProbePositionings();
                return;
            }

            var toPhasedArray = GetPhasedArrayProbeAssembly(to);
            if (toPhasedArray != null)
            {
                toPhasedArray.ProbeAssemblyParameters.UpdateFromProbePositionings();
            }
        }

        /// <summary>
        /// Does nothing when either the source or the destination positioning is missing on this
        /// side.
        /// </summary>
        private void CloneProbePositioning(ProbeAssemblyIdentifier from, ProbeAssemblyIdentifier to, bool receiver)
        {
            TryGetProbePositioning(from, receiver, out IProbePositioning sourcePositioning);
            TryGetProbePositioning(to, receiver, out IProbePositioning destinationPositioning);

            if (sourcePositioning == null)
            {
                return;
            }

            if (destinationPositioning == null)
            {
                return;
            }

            ProbePositioningSetup newSetup = sourcePositioning.ExtractSetup();
            destinationPositioning.ApplySetup(newSetup);
        }

        public void ResetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            ResetProbePositioning(probeAssemblyIdentifier, false);
            ResetProbePositioning(probeAssemblyIdentifier, true);
        }

        /// <summary>
        /// Zeroes both offsets and sets the skew to 90 for the transmitter or 270 for the receiver;
        /// a missing positioning is skipped.
        /// </summary>
        public void ResetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool receiver)
        {
            TryGetProbePositioning(probeAssemblyIdentifier, receiver, out IProbePositioning probePositioning);
            
            if (probePositioning == null)
            {
                return;
            }

            var skewAngle = receiver ? 270.0 : 90.0;
            ProbePositioningSetup setup = new ProbePositioningSetup()
            {
                ScanOffset = 0,
                IndexOffset = 0,
                SkewAngle = skewAngle,
            };

            probePositioning.ApplySetup(setup);
        }
    }
}
