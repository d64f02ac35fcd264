/*
 * Builds the weekly agenda page in code: a hidden date picker and a month carousel share the top
 * row, and the add button overlays the day carousel below.
 */
using System;
using Aplicativo.Tradutor;
using Base.Behaviors;
using Base.Converters;
using Base.Renderer;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;

namespace Aplicativo.View
{
	public partial class AgendaSemanaPage : ContentPage
	{
		/// <summary>
		/// Bindings resolve by name against the BindingContext, except toolbar texts, which read
		/// from TradutorModel.Current, so a renamed view-model property breaks its binding without
		/// a compile error.
		/// </summary>
		private void InitializeComponent()
		{
			SetBinding(TitleProperty, new Binding("Titulo"));
			Resources.Add("DateFormateCaseUpperConverter", new DateFormateCaseUpperConverter());

			var gridFundo = new Grid();
			gridFundo.SetValue(VisualElement.BackgroundColorProperty, Color.White);
			gridFundo.SetValue(Grid.ColumnSpacingProperty, 0.0);
			gridFundo.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
			gridFundo.SetValue(Grid.RowSpacingProperty, 0.0);
			gridFundo.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
			var linhaTopo = new RowDefinition();
			linhaTopo.SetValue(RowDefinition.HeightProperty, GridLength.Auto);
			gridFundo.RowDefinitions.Add(linhaTopo);
			var linhaConteudo = new RowDefinition();
			linhaConteudo.SetValue(RowDefinition.HeightProperty, GridLength.Star);
			gridFundo.RowDefinitions.Add(linhaConteudo);

			MyDatePicker = new DatePicker();
			MyDatePicker.SetValue(Grid.RowProperty, 0);
			MyDatePicker.SetValue(VisualElement.BackgroundColorProperty, Color.Red);
			MyDatePicker.SetBinding(DatePicker.DateProperty, new Binding("Data"));
			MyDatePicker.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
			MyDatePicker.SetValue(VisualElement.IsVisibleProperty, false);
			MyDatePicker.SetValue(DatePicker.MaximumDateProperty, new DateTime(2050, 1, 1));
			MyDatePicker.SetBinding(DatePicker.MinimumDateProperty, new Binding("DataMinima"));
			MyDatePicker.SetValue(DatePicker.TextColorProperty, Color.White);
			MyDatePicker.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
			MyDatePicker.SetValue(DatePicker.FormatProperty, "yyyy");
			var eventToCommandBehavior = new EventToCommandBehavior();
			eventToCommandBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("DataSelectedChanged"));
			eventToCommandBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "DateSelected");
			MyDatePicker.Behaviors.Add(eventToCommandBehavior);
			gridFundo.Children.Add(MyDatePicker);

			var carouselViewMes = new CarouselViewControl();
			carouselViewMes.SetValue(Grid.RowProperty, 0);
			carouselViewMes.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(0));
			carouselViewMes.SetValue(VisualElement.BackgroundColorProperty, new Color(0.9215686321258545, 0.9215686321258545, 0.9137254953384399, 1.0));
			carouselViewMes.SetValue(VisualElement.HeightRequestProperty, 45.0);
			carouselViewMes.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
			carouselViewMes.SetBinding(CarouselViewControl.ItemsSourceProperty, new Binding("CarouselViewMes"));
			carouselViewMes.SetValue(VisualElement.MinimumHeightRequestProperty, 45.0);
			carouselViewMes.SetValue(CarouselViewControl.OrientationProperty, CarouselViewOrientation.Horizontal);
			carouselViewMes.SetBinding(CarouselViewControl.PositionProperty, new Binding("PosicaoMes"));
			carouselViewMes.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
			var templateMes = new MesesTemplate();
			var dataTemplateMes = new DataTemplate(templateMes.LoadDataTemplate);
			templateMes.parentValues = new object[] { dataTemplateMes, carouselViewMes, gridFundo, this };
			templateMes.root = this;
			carouselViewMes.SetValue(CarouselViewControl.ItemTemplateProperty, dataTemplateMes);
			gridFundo.Children.Add(carouselViewMes);

			var carouselViewDias = new CarouselViewControl();
			carouselViewDias.SetValue(Grid.RowProperty, 1);
			carouselViewDias.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(5));
			carouselViewDias.SetValue(VisualElement.BackgroundColorProperty, Color.White);
			carouselViewDias.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
			carouselViewDias.SetBinding(CarouselViewControl.ItemsSourceProperty, new Binding("CarouselView"));
			carouselViewDias.SetValue(CarouselViewControl.OrientationProperty, CarouselViewOrientation.Horizontal);
			carouselViewDias.SetBinding(CarouselViewControl.PositionProperty, new Binding("Posicao"));
			carouselViewDias.SetBinding(CarouselViewControl.PositionSelectedCommandProperty, new Binding("PositionSelected"));
			carouselViewDias.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
			var templateDias = new TemplateDias();
			var dataTemplateDias = new DataTemplate(templateDias.LoadDataTemplate);
			templateDias.parentValues = new object[] { dataTemplateDias, carouselViewDias, gridFundo, this };
			templateDias.root = this;
			carouselViewDias.SetValue(CarouselViewControl.ItemTemplateProperty, dataTemplateDias);
			gridFundo.Children.Add(carouselViewDias);

			var gridBotao = new Grid();
			gridBotao.SetValue(Grid.RowProperty, 1);
			gridBotao.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0.0, 0.0, 15.0, 15.0));
			gridBotao.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.End);
			gridBotao.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.End);
			var linhaBotao = new RowDefinition();
			linhaBotao.SetValue(RowDefinition.HeightProperty, GridLength.Auto);
			gridBotao.RowDefinitions.Add(linhaBotao);
			var btnAdicionar = new Button();
			btnAdicionar.SetValue(Grid.RowProperty, 0);
			btnAdicionar.SetValue(VisualElement.BackgroundColorProperty, new Color(1.0, 0.0, 0.0, 1.0));
			btnAdicionar.SetValue(Button.BorderColorProperty, new Color(1.0, 0.0, 0.0, 1.0));
			btnAdicionar.SetValue(Button.BorderRadiusProperty, 80);
			btnAdicionar.SetValue(Button.BorderWidthProperty, 2.0);
			btnAdicionar.SetBinding(Button.CommandProperty, new Binding("SelectedChangeAdd"));
			btnAdicionar.SetValue(Button.FontSizeProperty, Device.GetNamedSize(NamedSize.Large, typeof(Button)));
			btnAdicionar.SetValue(VisualElement.HeightRequestProperty, 60.0);
			btnAdicionar.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
			btnAdicionar.SetValue(Button.TextProperty, "+");
			btnAdicionar.SetValue(Button.TextColorProperty, Color.White);
			btnAdicionar.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
			btnAdicionar.SetValue(VisualElement.WidthRequestProperty, 60.0);
			gridBotao.Children.Add(btnAdicionar);
			gridFundo.Children.Add(gridBotao);
			this.SetValue(ContentPage.ContentProperty, gridFundo);

			var itemMostrarData = new ToolbarItem();
			itemMostrarData.SetBinding(MenuItem.CommandProperty, new Binding("MostrarDataCommand"));
			itemMostrarData.Order = ToolbarItemOrder.Primary;
			var iconeMostrarData = new FontImageSource();
			iconeMostrarData.SetDynamicResource(FontImageSource.FontFamilyProperty, "MaterialFontFamily");
			iconeMostrarData.SetValue(FontImageSource.GlyphProperty, "\ue878");
			iconeMostrarData.SetValue(FontImageSource.SizeProperty, 20.0);
			iconeMostrarData.SetValue(FontImageSource.ColorProperty, Color.White);
			itemMostrarData.SetValue(MenuItem.IconImageSourceProperty, iconeMostrarData);
			this.ToolbarItems.Add(itemMostrarData);

			var itemEventos = new ToolbarItem();
			itemEventos.SetBinding(MenuItem.CommandProperty, new Binding("EventosCommand"));
			itemEventos.Order = ToolbarItemOrder.Secondary;
			itemEventos.SetBinding(MenuItem.TextProperty, new Binding("Eventos", source: TradutorModel.Current));
			this.ToolbarItems.Add(itemEventos);

			var itemSincronizar = new ToolbarItem();
			itemSincronizar.SetBinding(MenuItem.CommandProperty, new Binding("AtualizarCommand"));
			itemSincronizar.Order = ToolbarItemOrder.Secondary;
			itemSincronizar.SetBinding(MenuItem.TextProperty, new Binding("Sincronizar", source: TradutorModel.Current));
			this.ToolbarItems.Add(itemSincronizar);

			var itemAvaliar = new ToolbarItem();
			itemAvaliar.SetBinding(MenuItem.CommandProperty, new Binding("AvaliarCommand"));
			itemAvaliar.Order = ToolbarItemOrder.Secondary;
			itemAvaliar.SetBinding(MenuItem.TextProperty, new Binding("AvalieNos", source: TradutorModel.Current));
			this.ToolbarItems.Add(itemAvaliar);

			var itemComprar = new HideableToolbarItem();
			itemComprar.SetBinding(MenuItem.CommandProperty, new Binding("ComprarCommand"));
			itemComprar.Order = ToolbarItemOrder.Secondary;
			itemComprar.SetBinding(MenuItem.TextProperty, new Binding("RemoverAnuncios", source: TradutorModel.Current));
			this.ToolbarItems.Add(itemComprar);

			var itemSair = new ToolbarItem();
			itemSair.SetBinding(MenuItem.CommandProperty, new Binding("SairCommand"));
			itemSair.Order = ToolbarItemOrder.Secondary;
			itemSair.SetBinding(MenuItem.TextProperty, new Binding("Sair", source: TradutorModel.Current));
			this.ToolbarItems.Add(itemSair);
		}
	}
}
