using System;
using System.Resources;
using System.Xml.Serialization;

namespace DxEngine.Utils
{
    /// <summary>
    /// Special settings for DxEngine, from the "dxengine.settings" file in the app folder.
    /// <para>
    /// Example:
    /// </para>
    /// <![CDATA[
    /// <Settings>
    ///     <SupportDebugMode>true</SupportDebugMode>
    /// </Settings>
    /// ]]>
    /// <para>
    /// If it is missing, the default settings are applied:
    /// </para>
    /// <![CDATA[
    /// <SupportDebugMode>false</SupportDebugMode>
    /// ]]>
    /// </summary>
    [Serializable, XmlRoot(Namespace = "", IsNullable = false)]
    public class Settings
    {
        /// <summary>
        /// Kept out of XML; it is read and written only through SupportDebugModeString.
        /// </summary>
        [XmlIgnore]
        public bool IsSupportDebugMode { get; private set; } = false;

        [XmlElement("SupportDebugMode")]
        public string SupportDebugModeString
        {
            get { return IsSupportDebugMode.ToString(); }
            // bool.Parse accepts "true" or "false" in any case, with surrounding whitespace; other
            // text throws and the settings file fails to load.
            set { IsSupportDebugMode = bool.Parse(value); }
        }
    }
}
