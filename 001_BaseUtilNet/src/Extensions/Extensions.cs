using System;

namespace BaseUtil.Net.Extensions
{
    public static class Extensions
    {
        #region Methods

        /// <summary>
        /// Throws ArgumentNullException when the value is null; for a non-nullable value type the
        /// check never fires. Returns the value, so the check can be used in an expression.
        /// </summary>
        public static T ThrowIfNull<T>(this T sourceObject, string parameterName = null, string message = null)
        {
            if (sourceObject == null)
            {
                throw new ArgumentNullException(paramName: parameterName, message: message);
            }

            return sourceObject;
        }

        /// <summary>
        /// True when the value is not null; a non-nullable value type is never null.
        /// </summary>
        public static bool IsNotNull<T>(this T sourceObject)
        {
            return sourceObject != null;
        }

        #endregion
    }
}
