using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.PhasedArray
{
  /// <summary>
  /// Element element buidler interface.
  /// </summary>
  public interface IPhasedArrayElementBuilder
  {
    /// <summary>
    /// Provides an element enabled.
    /// </summary>
    IObservableValue<bool> Enabled { get; }

    /// <summary>
    /// Provides a the identity number of element.
    /// </summary>
    IBoundedValue<int> Number { get; }

    /// <summary>
    /// Provides a primary probe index number of element.
    /// </summary>
    IBoundedValue<int> PrimaryIndex { get; }

    /// <summary>
    /// Provides a secondary probe index number of element.
    /// </summary>
    IBoundedValue<int> SecondaryIndex { get; }

    /// <summary>
    /// Reset all properties as a default values.
    /// </summary>
    void Reset();

    /// <summary>
    /// Initialize all properties based on the existing element.
    /// </summary>
    /// <param name="element">Existing element.</param>
    void Initialize(IPhasedArrayElement element);

    /// <summary>
    /// Build a new element using the property.
    /// </summary>
    /// <returns>Resulting object.</returns>
    PhasedArrayElement BuildResult();
  }
}
