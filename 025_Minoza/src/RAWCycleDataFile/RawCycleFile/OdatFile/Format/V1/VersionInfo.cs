/*
 * Holds an ODAT file version as an 8-byte struct whose explicit layout overlays one ulong with
 * eight byte fields, so the same storage can be read as a single 64-bit value or as separate
 * parts. The constructor clears the whole ulong and then writes each byte. Equality with another
 * VersionInfo and hashing use the combined ulong. Comparison with and conversion to the Foundation
 * ExtensibleFile.Version go part by part and leave out the two reserved bytes. StaticSizeOf caches
 * the struct size once, in the static constructor.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1
{
    /// <summary>
    /// バージョン情報構造体（Version Info：ODATファイルのバージョンを調査するときにアクセスする データ構造のひとつ）
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    internal struct VersionInfo
    {
        //--------------------------------------------------------------------------------------------------------------------------
        // フィールド
        //--------------------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// バージョン情報構造体のサイズ
        /// </summary>
        public static readonly int StaticSizeOf;

        /// <summary>
        /// バージョン（内部数値）：0～7バイト目に各要素フィールドが収まるような配置とする
        /// 値は major.minor.revision.build (8bit.8bit.8bit.8bit)
        /// 6バイト目は 修飾属性 (ExtensibleFile.VersionQualifier) を設定
        /// 7バイト目は 必須属性 (ExtensibleFile.VersionOptionalAttribute) を設定
        /// </summary>
        [FieldOffset(0)] public ulong Version;
        /// <summary>
        /// Each byte field shares storage with one byte of Version, so writing a field changes
        /// Version. Which numeric position of the ulong a byte occupies depends on the machine's
        /// byte order.
        /// </summary>
        [FieldOffset(0)] public byte Major;
        [FieldOffset(1)] public byte Minor;
        [FieldOffset(2)] public byte Revision;
        [FieldOffset(3)] public byte Build;
        /// <summary>
        /// The reserved bytes are part of Version, so they count in Equals(VersionInfo) and
        /// GetHashCode but not in Equals(ExtensibleFile.Version) or in the conversion.
        /// </summary>
        [FieldOffset(4)] public byte Reserved0;
        [FieldOffset(5)] public byte Reserved1;
        [FieldOffset(6)] public byte Qualifier; // 修飾属性 (ExtensibleFile.VersionQualifier)
        [FieldOffset(7)] public byte OptionalAttribute; // 必須属性 (ExtensibleFile.VersionOptionalAttribute)

        /// <summary>
        /// バージョンの必須属性を表す列挙型（本クラスではなく、フォーマットに対する指定）
        /// </summary>
        public enum VersionOptionalAttribute : byte
        {
            None = 0,       // 通常（ユーザが使用するもの）
            Test = 1,       // テスト
            Qualified = 2,  // 適合
        }

        /// <summary>
        /// バージョンのタイプを表す列挙型（本クラスではなく、フォーマットに対する指定）
        /// </summary>
        public enum VersionQualifier : byte
        {
            Developement = 0,
            Alpha,
            Beta,
            Release,
        }

        //--------------------------------------------------------------------------------------------------------------------------
        // 静的コンストラクタ
        //--------------------------------------------------------------------------------------------------------------------------
        static VersionInfo()
        {
            // Offsets 0 to 7 are all covered by the overlaid ulong, so this caches 8.
            StaticSizeOf = Unsafe.SizeOf<VersionInfo>();
        }

        //--------------------------------------------------------------------------------------------------------------------------
        // コンストラクタ
        //--------------------------------------------------------------------------------------------------------------------------
        public VersionInfo (byte major, byte minor, byte revision, byte build, VersionQualifier qualifier, VersionOptionalAttribute attribute = VersionOptionalAttribute.None)
        {
            // Zeroing the overlaid ulong clears all eight bytes at once and assigns the struct's
            // storage before any byte field is written.
            this.Version = 0;
            this.Major = major;
            this.Minor = minor;
            this.Revision = revision;
            this.Build = build;
            // Both enums have byte as their underlying type, so these casts store the raw enum
            // value unchanged.
            this.Qualifier = (byte)qualifier;
            this.OptionalAttribute = (byte)attribute;
            this.Reserved0 = 0;
            this.Reserved1 = 0;
        }

        //--------------------------------------------------------------------------------------------------------------------------
        // オーバーライド
        //--------------------------------------------------------------------------------------------------------------------------
        public override string ToString()
        {
            // A byte with no matching enum member still casts, and it then formats as its number:
            // a Qualifier of 9 prints as "9".
            VersionQualifier tmp_qua_type = (VersionQualifier)(this.Qualifier);
            VersionOptionalAttribute tmp_attri_type = (VersionOptionalAttribute)(this.OptionalAttribute);
            return string.Format("({0}.{1}.{2}.{3} ; {4} ; {5} ; {6} ; {7})",
                                 this.Major, this.Minor, this.Revision, this.Build,
                                 this.Reserved0,this.Reserved1,
                                 tmp_qua_type,tmp_attri_type
                                );
        }
        public override int GetHashCode()
        {
            return this.Version.GetHashCode();
        }
        /// <summary>
        /// Compares all eight bytes in one step through the overlaid ulong, so values that differ
        /// only in a reserved byte are unequal.
        /// </summary>
        public bool Equals(VersionInfo v)
        {
            return v.Version == this.Version;
        }
        /// <summary>
        /// Compares six parts, with Build matched against OptionalBuild, and ignores the reserved
        /// bytes. The non-short-circuit &amp; evaluates every comparison but gives the same result
        /// as &amp;&amp;.
        /// </summary>
        public bool Equals(Minoza.Foundation.ExtensibleFile.Version v)
        {
            return ((v.Major == this.Major) &
                    (v.Minor == this.Minor) &
                    (v.Revision == this.Revision) &
                    (v.OptionalBuild == this.Build) &
                    (v.Qualifier == (Foundation.ExtensibleFile.VersionQualifier)(this.Qualifier)) &
                    (v.OptionalAttribute == (Foundation.ExtensibleFile.VersionOptionalAttribute)(this.OptionalAttribute))
                    );

        }

        /// <summary>
        /// Only a boxed VersionInfo can match. Null, or a Foundation ExtensibleFile.Version passed
        /// as object, returns false.
        /// </summary>
        public override bool Equals(Object other)
        {
            if (other is VersionInfo)
            {
                VersionInfo Vi = (VersionInfo)other;
                return Equals(Vi);
            }
            return false;
        }

        /// <summary>
        /// Extensile File の Version クラス型に変換する
        /// </summary>
        public Minoza.Foundation.ExtensibleFile.Version ToExtensibleFileVersion()
        {
            return ToExtensibleFileVersion(this);
        }

        /// <summary>
        /// Extensile File の Version クラス型に変換する
        /// </summary>
        public static Minoza.Foundation.ExtensibleFile.Version ToExtensibleFileVersion(VersionInfo verInfo)
        {
            // Copies the four number bytes and casts the qualifier and attribute bytes to the
            // Foundation enums. Reserved0 and Reserved1 have no counterpart and are dropped.
            return new Foundation.ExtensibleFile.Version()
            {
                Major = verInfo.Major,
                Minor = verInfo.Minor,
                Revision = verInfo.Revision,
                OptionalBuild = verInfo.Build,
                Qualifier = (Foundation.ExtensibleFile.VersionQualifier)verInfo.Qualifier,
                OptionalAttribute = (Foundation.ExtensibleFile.VersionOptionalAttribute)verInfo.OptionalAttribute,
            };
        }
    }
}
