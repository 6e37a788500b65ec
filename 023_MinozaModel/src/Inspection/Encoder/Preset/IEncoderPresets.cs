using System.Collections.Generic;

namespace Minoza.Model.Inspection.Encoder.Preset
{
    /// <summary>
    /// The stored encoder presets the user can pick from.
    /// </summary>
    public interface IEncoderPresets
    {
        IEncoderPreset DefaultPreset { get; }

        IEnumerable<IEncoderPreset> Presets { get; }

        /// <summary>
        /// The preset in use; null means none was chosen (the default applies).
        /// </summary>
        IEncoderPreset CurrentPreset { get; set; }
    }
}
