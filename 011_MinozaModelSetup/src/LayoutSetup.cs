/*
 * Holds the layout dispositions and group scan configurations of a setup and compares them list
 * against list through Utils.AreListEquals, so element order matters and two null lists count as
 * equal.
 */
using Minoza.Model.Setup.Layout;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Setup
{
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        public List<LayoutDisposition> Layout;
        public List<GroupScansConfiguration> GroupScanConfigurations;

        public bool Equals(LayoutSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A null list on one side and a non-null list on the other make the setups unequal.
            return Utils.AreListEquals(Layout, other.Layout)
                   && Utils.AreListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
        }

        public override bool Equals(object other)
        {
            return Equals(other as LayoutSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
