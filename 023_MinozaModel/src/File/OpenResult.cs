using System.Collections.Generic;
using Minoza.Model.Validation;

namespace Minoza.Model.File
{
    /// <summary>
    /// What opening a file found: the validation problems are collected instead of thrown.
    /// </summary>
    public class OpenResult
    {
        public List<ValidationType> Validation { get; } = new List<ValidationType>();
    }
}
