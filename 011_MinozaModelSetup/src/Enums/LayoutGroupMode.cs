/*
 * Says whether a layout shows a single group or several groups.
 */
using System;

namespace Minoza.Model.Setup.Enums {
  public enum LayoutGroupMode {
    Single,
    Multiple
  }
}
