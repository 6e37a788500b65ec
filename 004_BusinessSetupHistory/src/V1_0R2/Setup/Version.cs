using System;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Version du type d'inspection implémenté.
    /// </summary>
    public class Version
    {
        /// <summary>
        /// Version majeur.
        /// </summary>
        public byte Major;

        /// <summary>
        /// Version mineur.
        /// </summary>
        public byte Minor;

        /// <summary>
        /// Type de version.
        /// </summary>
        public BuildType Type;

        /// <summary>
        /// Version du build.
        /// </summary>
        public byte Build;

        public Version()
        {
        }

        /// <summary>
        /// Constructeur de copie.
        /// </summary>
        /// <param name="other"></param>
        public Version(Version other)
        {
            // Throws NullReferenceException when other is null. All four fields are value types,
            // so the copy shares nothing with the source.
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        /// <summary>
        /// Type de version.
        /// </summary>
        public enum BuildType
        {
            D = 0,  //=> Dev
            A = 1,  //=> Alpha
            B = 2,  //=> Beta
            R = 3   //=> Release
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Example: Major 1, Minor 2, Type R (3), Build 0 gives 1 ^ 2 ^ 3 ^ 0 = 0. Different
            // versions can share a hash, but equal versions always do.
            return Major ^ Minor ^ ( int )Type ^ Build;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        /// <summary>
        /// Vérifie si les versions sont équivalentes.
        /// </summary>
        /// <param name="version"> Version à comparer. </param>
        /// <returns> Indication si les versions sont équivalentes. </returns>
        public bool Equals(Version version)
        {
            if (version == null)
            {
                return false;
            }

            if (ReferenceEquals(this, version))
            {
                return true;
            }

            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        /// <summary>
        /// Convertit la version en chaîne de caractère.
        /// </summary>
        /// <returns> Représentation textuelle de la version. </returns>
        public override string ToString()
        {
            // Example: Major 1, Minor 4, Type B, Build 7 gives "V1_4B7". Type sits directly
            // between Minor and Build with no separator.
            return $"V{Major}_{Minor}{Type.ToString()}{Build}";
        }
    }
}
