/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its XAML-compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.Login.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedefinirSenhaPage : ContentPage
    {
        public RedefinirSenhaPage()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
