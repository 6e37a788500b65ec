/*
 * Checks whether two collections hold the same elements in any order, treating two nulls as equal
 * and one null as different, before comparing sizes and membership.
 */
using System.Collections.Generic;
using System.Linq;

namespace BaseUtil.Net.Collections{
    /// <summary>
    /// 本类的作用是比较两个集合内容是否一样
    /// </summary>
    public static class Comparison {
        /// <summary>
        /// Only membership is tested after the size check, so duplicate counts are not compared:
        /// {a,a,b} and {a,b,b} both have three items and pass.
        /// </summary>
        public static bool IsContentEqual<T>(this ICollection<T> first, ICollection<T> second) where T : System.IEquatable<T> {
            if (first == null && second == null) return true; //如果两个集合都是 null 则，也返回 true
            if (first == null || second == null) return false; //只要有一个为null，则不同
            if (first == second) return true; //如果两个集合是同一个对象，则 true

            //比较两个集合中每个元素是否都相同
            return first.Count() == second.Count() && first.All(second.Contains);
        }
    }
}
