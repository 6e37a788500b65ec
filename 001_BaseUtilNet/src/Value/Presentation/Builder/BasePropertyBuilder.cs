using System.Text;

namespace BaseUtil.Net.Value.Presentation.Builder
{
    /// <summary>
    /// Holds the settings shared by every presentation property to build: color and read-only
    /// state.
    /// </summary>
    internal class BasePropertyBuilder
    {
        public Color Color { get; set; }

        public bool IsReadOnly { get; set; }

        public void Reset()
        {
            Color = new Color();
            IsReadOnly = false;
        }

        public void AppendCreationDetails(StringBuilder stringBuilder)
        {
            stringBuilder.AppendLine($"Color : \"{Color}\"");
            stringBuilder.AppendLine($"Read only : \"{IsReadOnly}\"");
        }
    }
}
