/*
 * Code-behind for a Xamarin.Forms page that clears a tapped list item's selection and hands that
 * item to the bound view model's ItensCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Aplicativo.ViewModels;

namespace Aplicativo.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendamentoPage : ContentPage
    {
        private AgendamentoViewModel ViewModel
        {
            // Because of the as cast, this is null whenever BindingContext is unset or of another
            // type.
            get => BindingContext as AgendamentoViewModel;
        }

        public AgendamentoPage()
        {
            InitializeComponent();
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                // Deselect Item
                ((ListView)sender).SelectedItem = null;
                ViewModel.ItensCommand.Execute(e.Item);
            }
        }
    }
}
