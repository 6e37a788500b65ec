using System;

namespace Minoza.Model.Tool
{
  /// <summary>
  /// Represents an <see cref="IDisposable"/> object that does nothing.
  /// </summary>
  internal class NullDisposable : IDisposable
  {
    /// <summary>
    /// The constructor is private so that Instance is the only object of this type; callers share
    /// it instead of allocating.
    /// </summary>
    private NullDisposable()
    {
    }

    /// <summary>
    /// A stateless and immutable instance that reuses in all relevant places to prevent unnecessary allocation of
    /// unused instances.
    /// </summary>
    public static NullDisposable Instance = new NullDisposable();

    public void Dispose()
    {
    }
  }
}
