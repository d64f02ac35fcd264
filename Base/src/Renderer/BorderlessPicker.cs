/*
 * Extends the picker with one bindable string property, Image, which defaults to an empty string
 * and flows only from source to target.
 */
using Xamarin.Forms;

namespace Base.Renderer
{
    public class BorderlessPicker : Picker
    {
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(string), 
                typeof(BorderlessPicker), string.Empty, BindingMode.OneWay);

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
