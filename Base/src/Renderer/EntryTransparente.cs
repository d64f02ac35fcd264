/*
 * An entry subclass that adds nothing to Entry; its constructor is empty.
 */
using Xamarin.Forms;

namespace Base.Renderer
{
    public class EntryTransparente : Entry
    {
        public EntryTransparente()
        {
        }
    }
}
