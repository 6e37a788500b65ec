using System;

namespace Minoza.BusinessCore.Setup {
    /// <summary>
    /// Provides methods to convert setup object to basic objects
    /// </summary>
    public static class ConversionUtils
    {
        /// <summary>
        /// Converts a <see cref="FilterSetup"/> to a <see cref="Minoza.Model.Filter.FilterInfo"/>
        /// </summary>
        /// <param name="filterSetup">setup</param>
        /// <returns><see cref="Minoza.Model.Filter.FilterInfo"/></returns>
        public static Minoza.Model.Filter.FilterInfo ConvertFilterInfoSetup(FilterSetup filterSetup) {
            // A null setup yields null instead of throwing. Only the filter type is converted; the
            // other fields are passed through.
            if (filterSetup == null) {
                return null;
            }
            return new Minoza.Model.Filter.FilterInfo(SetupEnumsConverter.Convert(filterSetup.Type),
                filterSetup.LowerCutoffFrequency,
                filterSetup.UpperCutoffFrequency,
                filterSetup.CenterFreq,
                filterSetup.HasTofdCustomization);
        }
    }
}
