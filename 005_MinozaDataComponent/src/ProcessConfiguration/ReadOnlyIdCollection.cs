using System.Collections;
using System.Collections.Generic;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// ReadOnlyIdCollection class has three ways for initialization: HashSet of ids, IEnumerable of ids or a single id
    /// </summary>
    public class ReadOnlyIdCollection : HashSet<uint>, IReadOnlyIdCollection
    {
        #region Constructor
        /// <summary>
        /// Every constructor copies the ids into this set, so duplicates collapse to one entry.
        /// </summary>
        public ReadOnlyIdCollection(HashSet<uint> ids) : base(ids)
        {
        }

        public ReadOnlyIdCollection(IEnumerable<uint> ids) : base(ids)
        {
        }

        public ReadOnlyIdCollection(uint id) : base()
        {
            this.Add(id);
        }
        #endregion
        #region Public API

        /// <summary>
        /// Perform a deep clone of the instance
        /// </summary>
        /// <returns>returns reference to itself since it is read-only</returns>
        public IReadOnlyIdCollection Clone()
        {
            // Returns the same instance rather than a copy, so every clone is this one set.
            return this;
        }

        /// <summary>
        /// Provides a string description of the instance
        /// </summary>
        /// <returns> A string description of the instance.</returns>
        public override string ToString()
        {
            // HashSet does not override ToString, so this shows the type name rather than the ids.
            return "ReadOnlyIdCollection:[" + base.ToString() + "] ";
        }
        #endregion
    }
}
