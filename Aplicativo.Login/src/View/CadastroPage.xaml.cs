/*
 * Xamarin.Forms page code-behind whose constructor only builds its XAML-declared controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Aplicativo.Login.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CadastroPage : ContentPage
    {
        public CadastroPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
