#region Using

using BaseUtil.Net.Value.Presentation;

#endregion

namespace BaseUtil.Net.Value.Builder
{
    /// <summary>
    /// Builds resolution objects. A fixed resolution is used when a usable positive value exists,
    /// and an unlimited one otherwise.
    /// </summary>
    internal static class ResolutionFactory<T> where T : System.IComparable
    {
        /// <summary>
        /// Create a new instance of a FixedResolution type.
        ///     <seealso cref="FixedResolution{T}"/>
        /// </summary>
        /// <param name="resolution"></param>
        /// <returns></returns>
        public static FixedResolution<T> Create(T resolution)
        {
            return new FixedResolution<T>(resolution);
        }

        /// <summary>
        /// Create a new instance of a FixedResolutionDelegated type.
        ///     <seealso cref="FixedResolutionDelegated{T}"/>
        /// </summary>
        /// <param name="resolutionGetter">A delegate providing the value of the resolution.</param>
        /// <returns></returns>
        public static FixedResolutionDelegated<T> Create(System.Func<T> resolutionGetter)
        {
            return new FixedResolutionDelegated<T>(resolutionGetter);
        }

        /// <summary>
        /// Create a new instance of a FixedResolutionDelegated type.
        ///     <seealso cref="FixedResolutionDelegated{T}"/>
        /// </summary>
        /// <param name="resolutionGetter">A delegate providing the value of the resolution.</param>
        /// <param name="resolutionSetter">A delegate setting the value of the resolution.</param>
        /// <returns></returns>
        public static FixedResolutionDelegated<T> Create(System.Func<T> resolutionGetter, System.Action<T> resolutionSetter)
        {
            return new FixedResolutionDelegated<T>(resolutionGetter, resolutionSetter);
        }

        /// <summary>
        /// Create a new instance of a FixedResolutionDelegated type.
        ///     <seealso cref="FixedResolutionDelegated{T}"/>
        /// </summary>
        /// <param name="resolutionAccessor">A delegate providing the accessor of the resolution.</param>
        /// <returns></returns>
        public static FixedResolutionDelegated<T> Create(IValueAccessor<T> resolutionAccessor)
        {
            return new FixedResolutionDelegated<T>(resolutionAccessor);
        }

        /// <summary>
        /// Create a new instance of an UnlimitedResolution type.
        ///     <seealso cref="UnlimitedResolution{T}"/>
        /// </summary>
        /// <returns></returns>
        public static UnlimitedResolution<T> Create()
        {
            return new UnlimitedResolution<T>();
        }

        /// <summary>
        /// Returns false, with resolution set to null, when the helper finds no minimum valid
        /// resolution for T.
        /// </summary>
        internal static bool TryCreateMinimumValid(out FixedResolution<T> resolution)
        {
            T temp;
            resolution = ResolutionHelper.TryGetMinimumValid(out temp) ? new FixedResolution<T>(temp) : null;

            return resolution != null;
        }

        /// <summary>
        /// Makes a new instance of the same kind. Any other resolution subtype is rebuilt from its
        /// current Value through CreateAutomatic.
        /// </summary>
        internal static Resolution<T> Create(Resolution<T> resolution)
        {
            if (resolution is FixedResolution<T>)
                return new FixedResolution<T>(resolution.Value);

            return resolution is UnlimitedResolution<T> ? new UnlimitedResolution<T>() : CreateAutomatic(resolution.Value);
        }
        
        /// <summary>
        /// Only a resolution greater than zero is fixed. For example, 0 gives an unlimited
        /// resolution and 0.5 gives a fixed one.
        /// </summary>
        internal static Resolution<T> CreateAutomatic(T resolution)
        {
            return ResolutionHelper.IsResolutionGreaterThanZero(resolution)
                ? new FixedResolution<T>(resolution)
                : new UnlimitedResolution<T>() as Resolution<T>;
        }
    }
}
