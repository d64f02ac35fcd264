/*
 * A content page base that receives key commands; the default OnKeyCommand ignores them, so
 * subclasses override it.
 */
using System;
using Xamarin.Forms;

namespace Base.Renderer
{
    public class KeyboardPage : ContentPage
    {
        public enum KeyCommand
        {
            Left, Right, Up, Down, Enter
        }

        public Action FocusPage;

        public virtual void OnKeyCommand(KeyCommand command)
        {
        }
    }
}
