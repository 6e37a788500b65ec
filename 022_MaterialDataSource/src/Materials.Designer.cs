namespace MaterialDataSource;

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[DebuggerNonUserCode]
internal class Materials
{
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Materials()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                ResourceManager temp = new ResourceManager("MaterialDataSource.Materials", typeof(Materials).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }

    internal static string Aluminium
    {
        get
        {
            return ResourceManager.GetString("Aluminium", resourceCulture);
        }
    }

    internal static string Aluminium_Oxide
    {
        get
        {
            return ResourceManager.GetString("Aluminium_Oxide", resourceCulture);
        }
    }

    internal static string Berylium
    {
        get
        {
            return ResourceManager.GetString("Berylium", resourceCulture);
        }
    }

    internal static string Brass
    {
        get
        {
            return ResourceManager.GetString("Brass", resourceCulture);
        }
    }

    internal static string Cadmium
    {
        get
        {
            return ResourceManager.GetString("Cadmium", resourceCulture);
        }
    }

    internal static string Composite
    {
        get
        {
            return ResourceManager.GetString("Composite", resourceCulture);
        }
    }

    internal static string Copper
    {
        get
        {
            return ResourceManager.GetString("Copper", resourceCulture);
        }
    }

    internal static string Crown_Glass
    {
        get
        {
            return ResourceManager.GetString("Crown_Glass", resourceCulture);
        }
    }

    internal static string Glycerin
    {
        get
        {
            return ResourceManager.GetString("Glycerin", resourceCulture);
        }
    }

    internal static string Gold
    {
        get
        {
            return ResourceManager.GetString("Gold", resourceCulture);
        }
    }

    internal static string Ice
    {
        get
        {
            return ResourceManager.GetString("Ice", resourceCulture);
        }
    }

    internal static string Inconel
    {
        get
        {
            return ResourceManager.GetString("Inconel", resourceCulture);
        }
    }

    internal static string Iron
    {
        get
        {
            return ResourceManager.GetString("Iron", resourceCulture);
        }
    }

    internal static string Iron_Cast
    {
        get
        {
            return ResourceManager.GetString("Iron_Cast", resourceCulture);
        }
    }

    internal static string Lead
    {
        get
        {
            return ResourceManager.GetString("Lead", resourceCulture);
        }
    }

    internal static string Magnesium
    {
        get
        {
            return ResourceManager.GetString("Magnesium", resourceCulture);
        }
    }

    internal static string Mercury
    {
        get
        {
            return ResourceManager.GetString("Mercury", resourceCulture);
        }
    }

    internal static string Molybdenum
    {
        get
        {
            return ResourceManager.GetString("Molybdenum", resourceCulture);
        }
    }

    internal static string Monel
    {
        get
        {
            return ResourceManager.GetString("Monel", resourceCulture);
        }
    }

    internal static string Neoprene
    {
        get
        {
            return ResourceManager.GetString("Neoprene", resourceCulture);
        }
    }

    internal static string Nickel
    {
        get
        {
            return ResourceManager.GetString("Nickel", resourceCulture);
        }
    }

    internal static string Nylon
    {
        get
        {
            return ResourceManager.GetString("Nylon", resourceCulture);
        }
    }

    internal static string Oil_SAE
    {
        get
        {
            return ResourceManager.GetString("Oil_SAE", resourceCulture);
        }
    }

    internal static string Platinum
    {
        get
        {
            return ResourceManager.GetString("Platinum", resourceCulture);
        }
    }

    internal static string Plexiglass
    {
        get
        {
            return ResourceManager.GetString("Plexiglass", resourceCulture);
        }
    }

    internal static string Polyethylene
    {
        get
        {
            return ResourceManager.GetString("Polyethylene", resourceCulture);
        }
    }

    internal static string Polystyrene
    {
        get
        {
            return ResourceManager.GetString("Polystyrene", resourceCulture);
        }
    }

    internal static string Polyurethane
    {
        get
        {
            return ResourceManager.GetString("Polyurethane", resourceCulture);
        }
    }

    internal static string Quartz
    {
        get
        {
            return ResourceManager.GetString("Quartz", resourceCulture);
        }
    }

    internal static string Rubber_Butyl
    {
        get
        {
            return ResourceManager.GetString("Rubber_Butyl", resourceCulture);
        }
    }

    internal static string Silver
    {
        get
        {
            return ResourceManager.GetString("Silver", resourceCulture);
        }
    }

    internal static string Steel_Mild
    {
        get
        {
            return ResourceManager.GetString("Steel_Mild", resourceCulture);
        }
    }

    internal static string Steel_Stainless
    {
        get
        {
            return ResourceManager.GetString("Steel_Stainless", resourceCulture);
        }
    }

    internal static string Teflon
    {
        get
        {
            return ResourceManager.GetString("Teflon", resourceCulture);
        }
    }

    internal static string Tin
    {
        get
        {
            return ResourceManager.GetString("Tin", resourceCulture);
        }
    }

    internal static string Titanium
    {
        get
        {
            return ResourceManager.GetString("Titanium", resourceCulture);
        }
    }

    internal static string Tungsten
    {
        get
        {
            return ResourceManager.GetString("Tungsten", resourceCulture);
        }
    }

    internal static string Uranium
    {
        get
        {
            return ResourceManager.GetString("Uranium", resourceCulture);
        }
    }

    internal static string Water
    {
        get
        {
            return ResourceManager.GetString("Water", resourceCulture);
        }
    }

    internal static string Zinc
    {
        get
        {
            return ResourceManager.GetString("Zinc", resourceCulture);
        }
    }

    internal static string Zirconium
    {
        get
        {
            return ResourceManager.GetString("Zirconium", resourceCulture);
        }
    }
}
