/*
 * Ties a group id to an optional C-scan configuration; equality needs both to match, while the
 * hash uses GroupId alone.
 */
using System;

namespace ModelSetupHistory.V1_0R28.Setup.Layout
{
    public class GroupScansConfiguration
    {
        public int GroupId { get; set; }

        public GroupCScanConfiguration GroupCScanConfiguration { get; set; }

        /// <inheritdoc />
        public bool Equals(GroupScansConfiguration other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // The static object.Equals treats two null configurations as equal and otherwise calls
            // the configuration's own Equals override.
            return GroupId.Equals(other.GroupId) && Equals(GroupCScanConfiguration, other.GroupCScanConfiguration);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as GroupScansConfiguration);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return GroupId.GetHashCode();
        }
    }
}
