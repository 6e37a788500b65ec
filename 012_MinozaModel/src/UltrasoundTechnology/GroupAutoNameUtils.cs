/*
 * Picks the first free group auto name of the form GR-n, with n counting up from 1. The public
 * method asks the accessor for every auto name already in use and hands that list to a loop. The
 * loop formats GR-1, GR-2 and so on until it reaches a name that is not in the list. A null list
 * makes GR-1 the result.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.UltrasoundTechnology
{
    internal static class GroupAutoNameUtils
    {
        #region Public Constants

        internal const string GroupAutoName = "GR-{0}";

        #endregion

        #region Private Methods

        private static string GetNextGroupAutoName(int nextNameIndex)
        {
            return string.Format(GroupAutoName, nextNameIndex);
        }

        private static string GetNextGroupAutoName(IReadOnlyList<string> usedAutoNames)
        {
            string nextAutoName;
            // The index starts at 0 and is incremented before it is formatted, so GR-1 is the
            // first candidate. With GR-1 and GR-3 in use, GR-1 is rejected and GR-2 is returned,
            // so gaps are filled before higher numbers.
            int nextNameIndex = 0;
            do
            {
                nextNameIndex++;
                nextAutoName = GetNextGroupAutoName(nextNameIndex);
            } while (usedAutoNames != null && usedAutoNames.Contains(nextAutoName));

            return nextAutoName;
        }

        #endregion

        #region Public Methods

        public static string GetNextGroupAutoName(IGroupsNameAccessor groupsNameAccessor)
        {
            var allUsedGroupAutoNames = groupsNameAccessor.GetAllUsedGroupAutoNames();
            return GetNextGroupAutoName(allUsedGroupAutoNames);
        }

        #endregion
    }
}
