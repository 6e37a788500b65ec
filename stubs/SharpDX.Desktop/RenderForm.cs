// Stand-in for SharpDX.Desktop (namespace SharpDX.Windows), which is not served: RenderForm, the
// window a swap chain draws into. DxEngine's SceneSwapChain uses only what a Form has (its handle,
// client size and ClientSizeChanged).
using System.Windows.Forms;

namespace SharpDX.Windows
{
    public class RenderForm : Form
    {
    }
}
