using FoundationCLI.Geometry3D;

using System.Collections.Generic;

namespace Minoza.Model.Data
{
  /// <summary>
  /// Provides feature to get probe formation context positions for total focusing method.
  /// </summary>
  public interface ITfmFormationPositionsProvider
  {
    /// <summary>
    /// Gets probe formation context positions and axial directions dictionary.
    /// </summary>
    IReadOnlyDictionary<uint, LineSegment> ContextPositions { get; }
  }
}
