/*
 * A stack layout that carries start and end colors as plain, non-bindable properties.
 */
using Xamarin.Forms;

namespace Base.Renderer
{
    public class GradientColorStack : StackLayout
    {
        public GradientColorStack()
        {
        }

        /// <summary>
        /// As plain auto-properties, changing these raises no property-change notification.
        /// </summary>
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
    }
}
