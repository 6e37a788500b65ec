/*
 * Whether a layout uses the normal screen or fills the whole screen.
 */
namespace ModelSetupHistory.V1_0R31.Setup.Enums
{
  public enum LayoutScreenMode {
    NormalScreen,
    FullScreen
  }
}
