/*
 * Holds one PropertyChangedEventArgs per property name as static readonly instances, so they can
 * be raised repeatedly without allocating new arguments. The names are plain strings, so renaming
 * a property that listeners match by name also requires changing its string here.
 */
using System.ComponentModel;

namespace Minoza.Model.Tool
{
    internal static class PropertiesChangedEventArgs
    {
        public static readonly PropertyChangedEventArgs ValuePropertyChangedEventArgs = new PropertyChangedEventArgs("Value");
        public static readonly PropertyChangedEventArgs IsReadOnlyPropertyChangedEventArgs = new PropertyChangedEventArgs("IsReadOnly");
        public static readonly PropertyChangedEventArgs UnitPropertyChangedEventArgs = new PropertyChangedEventArgs("Unit");
        public static readonly PropertyChangedEventArgs ColorPropertyChangedEventArgs = new PropertyChangedEventArgs("Color");
        public static readonly PropertyChangedEventArgs MinimumPropertyChangedEventArgs = new PropertyChangedEventArgs("Minimum");
        public static readonly PropertyChangedEventArgs MaximumPropertyChangedEventArgs = new PropertyChangedEventArgs("Maximum");
        public static readonly PropertyChangedEventArgs IncrementPropertyChangedEventArgs = new PropertyChangedEventArgs("Increment");
        public static readonly PropertyChangedEventArgs IncrementsPropertyChangedEventArgs = new PropertyChangedEventArgs("Increments");
        public static readonly PropertyChangedEventArgs DecimalDigitsPropertyChangedEventArgs = new PropertyChangedEventArgs("DecimalDigits");
    }
}
