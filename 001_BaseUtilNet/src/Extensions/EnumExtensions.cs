using System;
using System.Linq;

namespace BaseUtil.Net.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The values of the enum T, in declaration order.
        /// </summary>
        public static T[] GetValues<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().ToArray();
        }
    }
}
