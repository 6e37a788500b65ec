namespace SetupHistoryConverter
{
    using System;

    /// <summary>
    /// Marks a setup class that stood for several setup kinds at once in the saved XML. A marker
    /// only: XmlSerializer and ReflectionConverter ignore it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XmlImplementsMultiInheritanceAttribute : Attribute
    {
    }

    /// <summary>
    /// Names the history, the setup key and the group of a setup class. A marker only: XmlSerializer
    /// and ReflectionConverter ignore it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SetupAttribute : Attribute
    {
        public SetupAttribute(string history, string key, string group)
        {
            History = history;
            Key = key;
            Group = group;
        }

        public string History { get; }

        public string Key { get; }

        public string Group { get; }

        /// <summary>
        /// True for a setup that is saved on its own rather than inside another one.
        /// </summary>
        public bool IsRootSetup { get; set; }
    }

    /// <summary>
    /// Gives an enum member the text it was shown as. A marker only: XmlSerializer writes the
    /// member name and ReflectionConverter maps members by name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false)]
    public sealed class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
