/*
 * Tells a layout node that holds a scan area apart from a splitter.
 */
namespace Minoza.Model.Setup.Enums {
  public enum LayoutItemType {
    ScanArea,
    Splitter
  }
}
