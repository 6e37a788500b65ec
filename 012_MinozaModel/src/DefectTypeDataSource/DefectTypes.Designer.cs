namespace Minoza.Model.DefectTypeDataSource
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class DefectTypes {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal DefectTypes() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Minoza.Model.DefectTypeDataSource.DefectTypes", typeof(DefectTypes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		internal static string Base_Metal_Crack {
			get {
				return ResourceManager.GetString("Base_Metal_Crack", resourceCulture);
			}
		}
		
		internal static string Crevice_Crack {
			get {
				return ResourceManager.GetString("Crevice_Crack", resourceCulture);
			}
		}
		
		internal static string Delamination {
			get {
				return ResourceManager.GetString("Delamination", resourceCulture);
			}
		}
		
		internal static string HAZ_Crack {
			get {
				return ResourceManager.GetString("HAZ_Crack", resourceCulture);
			}
		}
		
		internal static string Lack_Of_Root_Fusion {
			get {
				return ResourceManager.GetString("Lack_Of_Root_Fusion", resourceCulture);
			}
		}
		
		internal static string Lack_Of_SideWall_Fusion {
			get {
				return ResourceManager.GetString("Lack_Of_SideWall_Fusion", resourceCulture);
			}
		}
		
		internal static string None {
			get {
				return ResourceManager.GetString("None", resourceCulture);
			}
		}
		
		internal static string Other {
			get {
				return ResourceManager.GetString("Other", resourceCulture);
			}
		}
		
		internal static string Overlap {
			get {
				return ResourceManager.GetString("Overlap", resourceCulture);
			}
		}
		
		internal static string Porosity {
			get {
				return ResourceManager.GetString("Porosity", resourceCulture);
			}
		}
		
		internal static string Root_Crack {
			get {
				return ResourceManager.GetString("Root_Crack", resourceCulture);
			}
		}
		
		internal static string Slag_Inclusion {
			get {
				return ResourceManager.GetString("Slag_Inclusion", resourceCulture);
			}
		}
		
		internal static string Toe_Crack {
			get {
				return ResourceManager.GetString("Toe_Crack", resourceCulture);
			}
		}
		
		internal static string Undercut {
			get {
				return ResourceManager.GetString("Undercut", resourceCulture);
			}
		}
		
		internal static string Underfill {
			get {
				return ResourceManager.GetString("Underfill", resourceCulture);
			}
		}
	}
}
