using System.Collections.Generic;
using Minoza.Model.Tool;
using Minoza.Model.Validation;

namespace Minoza.Model
{
    /// <summary>
    /// Extracts the full setup, and applies a setup, returning the set of AdjustmentType values
    /// produced.
    /// </summary>
    public interface ISetupApplier
    {
        Tool.Setup ExtractFullSetup();

        HashSet<AdjustmentType> ApplySetup(Tool.Setup setup);
    }
}
