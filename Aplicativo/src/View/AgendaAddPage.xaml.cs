/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AgendaAddPage : ContentPage
	{
		public AgendaAddPage()
		{
			// Builds the XAML-declared controls; they stay null until this runs.
			InitializeComponent();
		}
	}
}
