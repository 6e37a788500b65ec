using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R4.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Setup de la tecnologia de captura de matriz completa.
    /// </summary>
    public class FullMatrixCaptureTechnologySetup : System.IEquatable<FullMatrixCaptureTechnologySetup>
    {
        /// <summary>
        /// Setups de captura de matriz completa.
        /// </summary>
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;

        /// <summary>
        /// Grupos de contexto del TFM.
        /// </summary>
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FullMatrixCaptureTechnologySetup()
        {
            // Both lists start empty so that Equals can call SequenceEqual on a new instance
            // without hitting a null list.
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(FullMatrixCaptureTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Order matters in both lists. SequenceEqual uses each element type's IEquatable
            // Equals, so settings compare by their own fields and context groups by theirs,
            // including their nested contexts.
            return SettingsSetups.SequenceEqual(other.SettingsSetups) &&
                   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact type check, so a derived instance never equals an instance of this type.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        /// <summary>
        /// Obtiene el hascode del objeto.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }
}
