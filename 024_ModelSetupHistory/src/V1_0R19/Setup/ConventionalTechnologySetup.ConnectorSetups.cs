/*
 * Holds the phased-array connector configuration as two connector setups, each with an optional
 * list of probe assemblies, and gives every class value equality and a deep Clone. Equality and
 * cloning cascade downward. PhasedArrayTechnologySetup delegates to the two connector setups,
 * which compare and copy their lists element by element through ProbeAssemblySetup. Both connector
 * classes treat a null list as a valid state, equal only to another null list and cloned as null.
 * PhasedArrayTechnologySetup creates both connector setups at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R19.Setup
{
    public class PhasedArrayTechnologySetup
    {
        #region Fields

        /// <summary>
        /// Created at construction so a new instance can be cloned straight away; Equals still
        /// tolerates a null here through the static object.Equals.
        /// </summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

        #endregion Fields

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals returns true for two nulls and false for one null;
            // otherwise it calls the connector's Equals(object) override, which reaches the typed
            // Equals through its cast.
            return (
                Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup)
                );
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public PhasedArrayTechnologySetup Clone()
        {
            // Both connector setups must be non-null.
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone()
            };
        }

    }

    public class SingleElementConnectorSetup
    {
        #region Fields

        /// <summary>
        /// This has no initializer, so it is null until assigned or deserialized. Clone copies a
        /// null list as null.
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        #endregion Fields

        public bool Equals(SingleElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Reached when at least one list is null: the reference comparison is true only when
            // both are null.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // Order matters, so the same assemblies in a different order compare unequal.
            // ProbeAssemblySetup does not implement IEquatable, so SequenceEqual's default
            // comparer calls its Equals(object) override, which compares the four fields.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Uses only the element count, so it agrees with Equals, because equal lists always
            // have equal counts. For example, three assemblies give 3 and a null list gives 0.
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public SingleElementConnectorSetup Clone()
        {
            // Each assembly is cloned into a new list, so editing the copy's elements leaves the
            // original untouched; a null element would throw when its Clone is called.
            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup == null ? null : ProbeAssembliesSetup.Select(item => item.Clone()).ToList()
            };
        }
    }

    public class MultiElementConnectorSetup 
    {
        #region Fields

        /// <summary>
        /// As on the single-element connector, this is null by default, which Equals and Clone
        /// accept.
        /// </summary>
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        #endregion Fields

        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Same count-based hash as the single-element connector, written with an explicit null
            // test: a null list gives 0, a list of two gives 2.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup == null ? null : ProbeAssembliesSetup.Select(item => item.Clone()).ToList()
            };
        }
    }

    public class ProbeAssemblySetup 
    {
        #region Fields

        public int ConnectorIdentifier;
        public bool ProbeAssemblyHasReceiver;
        public bool ProbeAssemblyIsCentered;
        public int LegCount;

        #endregion Fields

        #region Methods

        public bool Equals(ProbeAssemblySetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two assemblies are equal only when connector identifier, receiver flag, centering
            // flag and leg count all match; the reference check above is only a shortcut.
            return (
                ConnectorIdentifier == other.ConnectorIdentifier &&
                ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
                ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered &&
                LegCount == other.LegCount
                );
        }

        public override bool Equals(object other)
        {
            return Equals(other as ProbeAssemblySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public ProbeAssemblySetup Clone()
        {
            // Every field is a value type, so copying each one gives a fully independent instance.
            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount
            };
        }

        #endregion Methods
    }
}
