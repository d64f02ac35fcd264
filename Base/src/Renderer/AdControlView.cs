/*
 * An empty view type whose only members are those inherited from View.
 */
using Xamarin.Forms;

namespace Base.Renderer
{
    public class AdControlView : View
    {
    }
}
