/*
 * Holds what opening a legacy file yields: its setup and file, a set of applied adjustment kinds
 * that starts empty, and an optional error code and message.
 */
using System.Collections.Generic;
using Minoza.DataComponent;
using Minoza.FileAccess.X3File;
using Minoza.Model.File;
using Minoza.Model.Tool;
using Minoza.Model.Validation;

namespace Minoza.FileAccess.LegacyFile
{
    public class LegacyFileOpenResult
    {
        public Setup Setup { get; set; }
        public IX3File LegacyFile { get; set; }


        public HashSet<AdjustmentType> Adjustments { get; set; } = new HashSet<AdjustmentType>();
        public LegacyConversionErrorCode? ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
