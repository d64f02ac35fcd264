/*
 * Code-behind for a Xamarin.Forms page that, each time it appears, gives its AgendaSemanaViewModel
 * binding context an action that focuses the page's date picker.
 */
using Aplicativo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaSemanaPage : ContentPage
    {
        public AgendaSemanaPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // If the binding context is null or another type, the action is left unset.
            if (BindingContext is AgendaSemanaViewModel)
            {
                (BindingContext as AgendaSemanaViewModel).MostrarDataCommandAction = () =>
                {
                    // The lambda captures this page, so the view model keeps a reference to it.
                    MyDatePicker.Focus();
                };
            }
        }
    }
}
