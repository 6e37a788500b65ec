// Stand-in for the maker's native legacy file reader (ConversionTools): a legacy setup as the
// reader opens it, in its business and model halves, each converted to the current setup on
// demand. The legacy layout is not known here, so every conversion throws the reader's
// ConversionException (FileNotFound or UnsupportedFile).
using System.Collections.Generic;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Setup;
using Minoza.Model.File;
using Minoza.Model.Validation;

public sealed class LegacySetupFile
{
    internal LegacySetupFile(string fileName)
    {
        BusinessSetup = new LegacyBusinessSetup(fileName);
        ModelSetup = new LegacyModelSetup(fileName);
    }

    public LegacyBusinessSetup BusinessSetup { get; }

    public LegacyModelSetup ModelSetup { get; }

    /// <summary>
    /// What the reader changed to fit the legacy setup to the current one.
    /// </summary>
    public HashSet<AdjustmentType> Adjustments { get; } = new HashSet<AdjustmentType>();

    /// <summary>
    /// Set when a conversion succeeded with a reservation; null otherwise.
    /// </summary>
    public LegacyConversionErrorCode? ErrorCode { get; }
}

public sealed class LegacyBusinessSetup
{
    private readonly string _fileName;

    internal LegacyBusinessSetup(string fileName)
    {
        _fileName = fileName;
    }

    public BusinessSetup ToBusinessSetup()
    {
        throw ConversionException.CannotRead(_fileName);
    }
}

public sealed class LegacyModelSetup
{
    private readonly string _fileName;

    internal LegacyModelSetup(string fileName)
    {
        _fileName = fileName;
    }

    public ModelSetup ToModelSetup()
    {
        throw ConversionException.CannotRead(_fileName);
    }
}
