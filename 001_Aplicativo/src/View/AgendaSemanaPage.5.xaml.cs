using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business.Base;
using Business;
using Aplicativo.Base;
namespace Aplicativo.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AgendaSemanaPage : ContentPage
	{
		private Agenda agenda;
		private AnimaisCS AnimaisBS;
		private ProdutoCS ProdutoBS;
		public AgendaSemanaPage()
		{
			InitializeComponent();
		    
            AnimaisBS = new AnimaisCS();
            ProdutoBS = new ProdutoCS();
            agenda = new Agenda();
		    
            try
	        {
	            // Animal list is loaded once, when the page is constructed. It is not reloaded
	            // when the page reappears, so the carousel keeps the list from construction.
	            carrocel.ItemsSource = AnimaisBS.GetAll();
	        }
	        catch (Exception ex)
	        {
	            // The alert is not awaited, so the page keeps building and the carousel stays
	            // without items.
	            DisplayAlert("Alerta", ex.Message, "OK");
	        }
		}
		protected override void OnAppearing()
        {
			try
	        {
	            // Monitoring records are reloaded every time the page appears, so the carousel
	            // reflects the current records.
	            MonitoramentoCS monitoramento = new MonitoramentoCS();
	            listaCarousel.ItemsSource = monitoramento.GetAll();
	        }
	        catch (Exception ex)
	        {
	            DisplayAlert("Alerta", ex.Message, "OK");
	        }
        }
		protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
		
	}
}
