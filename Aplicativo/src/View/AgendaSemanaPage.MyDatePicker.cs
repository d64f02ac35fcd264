using Xamarin.Forms;

namespace Aplicativo.View
{
    public partial class AgendaSemanaPage : ContentPage
    {
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.DatePicker MyDatePicker;

        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(AgendaSemanaPage));
            MyDatePicker = this.FindByName<Xamarin.Forms.DatePicker>("MyDatePicker");
        }
    }
}
