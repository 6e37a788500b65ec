
/*
 * A four-part version number made of major, minor, build type and build, with value equality, a
 * copy constructor used by Clone, and a compact string form.
 */
namespace ModelSetupHistory.V1_0R32.Setup
{
   public class Version : System.IEquatable<Version>
   {
      public enum BuildType
      {
         D,
         A,
         B,
         R
      }

      public byte  Major;
      public byte  Minor;
      public BuildType  Type;
      public byte  Build;

      public Version() { }

      /// <summary>
      /// Copies all four fields; passing null throws NullReferenceException when the first field is
      /// read.
      /// </summary>
      public Version(Version other)
      {
         Major = other.Major;
         Minor = other.Minor;
         Type  = other.Type;
         Build = other.Build;
      }

      public Version Clone()
      {
         return new Version(this);
      }

      public override int GetHashCode()
      {
         // The bytes and the enum value are combined by XOR, so different versions can collide:
         // Major 1, Minor 2, Build 3 and a Type of value 0 give 1 ^ 2 ^ 0 ^ 3 = 0.
         return Major ^ Minor ^ (int)Type ^ Build;
      }

      public override bool Equals(object other)
      {
         return Equals(other as Version);
      }

      public bool Equals(Version version)
      {
         if(version == null)
         {
            return false;
         }

         if(ReferenceEquals(this, version))
         {
            return true;
         }

         return (Major == version.Major && Minor == version.Minor && Type == version.Type &&
                 Build == version.Build);
      }

      public override string ToString()
      {
         // The enum is written by name, so Major 1, Minor 0, Type R and Build 32 produce V1_0R32.
         return $"V{Major}_{Minor}{Type}{Build}";
      }
   }
}
