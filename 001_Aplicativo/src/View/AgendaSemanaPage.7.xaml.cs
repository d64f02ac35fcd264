using System;
using Base;
using Base.Models;
using agenda;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Aplicativo.Tradutor;
using Newtonsoft.Json;
using Aplicativo.ViewModels;

namespace Aplicativo.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaSemanaPage : ContentPage
    {
        

        private void sabShowGrid(object sender, TappedEventArgs e)
        {
            tersLayout.IsVisible = false;
            quasLayout.IsVisible = false;
            quiLayout.IsVisible = false;
            sexLayout.IsVisible = false;
            sabLayout.IsVisible = false;
            segLayout.IsVisible = true;
            aoLayout.Scale = 1.1;
            bdSeg.BackgroundColor = Cor.Selected;
            bdTer.BackgroundColor = Cor.BreadColor;
            bdQua.BackgroundColor = Cor.BreadColor;
            bdQui.BackgroundColor = Cor.BreadColor;
            bdSex.BackgroundColor = Cor.BreadColor;
            bdSab.BackgroundColor = Cor.BreadColor;
        }

        /// <summary>
        /// Each tap handler hides the other day panels, shows one, and highlights the matching
        /// header with Cor.Selected while resetting the other headers to Cor.BreadColor. A new
        /// weekday must be added to every handler, or an old panel or highlight can stay visible.
        /// </summary>
        private void Tap_Tapped(object sender, TappedEventArgs e)
        {
            segLayout.IsVisible = false;
            quasLayout.IsVisible = false;
            quiLayout.IsVisible = false;
            sexLayout.IsVisible = false;
            sabLayout.IsVisible = false;
            tersLayout.IsVisible = true;
            aoLayout.Scale = 1.1;
            bdSeg.BackgroundColor = Cor.BreadColor;
            bdTer.BackgroundColor = Cor.Selected;
            bdQua.BackgroundColor = Cor.BreadColor;
            bdQui.BackgroundColor = Cor.BreadColor;
            bdSex.BackgroundColor = Cor.BreadColor;
            bdSab.BackgroundColor = Cor.BreadColor;

        }

        private void Tap_Tapped_1(object sender, TappedEventArgs e)
        {
            segLayout.IsVisible = false;
            tersLayout.IsVisible = false;
            quiLayout.IsVisible = false;
            sexLayout.IsVisible = false;
            sabLayout.IsVisible = false;
            quasLayout.IsVisible = true;
            aoLayout.Scale = 1.1;
            bdSeg.BackgroundColor = Cor.BreadColor;
            bdTer.BackgroundColor = Cor.BreadColor;
            bdQua.BackgroundColor = Cor.Selected;
            bdQui.BackgroundColor = Cor.BreadColor;
            bdSex.BackgroundColor = Cor.BreadColor;
            bdSab.BackgroundColor = Cor.BreadColor;
        }

        private void Tap_Tapped_2(object sender, TappedEventArgs e)
        {
            segLayout.IsVisible = false;
            tersLayout.IsVisible = false;
            quasLayout.IsVisible = false;
            sexLayout.IsVisible = false;
            sabLayout.IsVisible = false;
            quiLayout.IsVisible = true   ;
            aoLayout.Scale = 1.1;
            bdSeg.BackgroundColor = Cor.BreadColor;
            bdTer.BackgroundColor = Cor.BreadColor;
            bdQua.BackgroundColor = Cor.BreadColor;
            bdQui.BackgroundColor = Cor.Selected;
            bdSex.BackgroundColor = Cor.BreadColor;
            bdSab.BackgroundColor = Cor.BreadColor;
        }

        private void tapSex_Tapped(object sender, TappedEventArgs e)
        {
            segLayout.IsVisible = false;
            tersLayout.IsVisible = false;
            quasLayout.IsVisible = false;
            quiLayout.IsVisible = false;
            sabLayout.IsVisible = false;
            sexLayout.IsVisible = true;
            aoLayout.Scale = 1.1;
            bdSeg.BackgroundColor = Cor.BreadColor;
            bdTer.BackgroundColor = Cor.BreadColor;
            bdQua.BackgroundColor = Cor.BreadColor;
            bdQui.BackgroundColor = Cor.BreadColor;
            bdSex.BackgroundColor = Cor.Selected;
            bdSab.BackgroundColor = Cor.BreadColor;
        }

        private void tapSab_Tapped(object sender, TappedEventArgs e)
        {
            segLayout.IsVisible = false;
            quasLayout.IsVisible = false;
            quiLayout.IsVisible = false;
            sexLayout.IsVisible = false;
            tersLayout.IsVisible = false;
            sabLayout.IsVisible = true;
            aoLayout.Scale = 1.1;
            bdSeg.BackgroundColor = Cor.BreadColor;
            bdTer.BackgroundColor = Cor.BreadColor;
            bdQua.BackgroundColor = Cor.BreadColor;
            bdQui.BackgroundColor = Cor.BreadColor;
            bdSex.BackgroundColor = Cor.BreadColor;
            bdSab.BackgroundColor = Cor.Selected;
        }

        /// <summary>
        /// Captured once when the page is created, so the day labels are not refreshed if the page
        /// stays open past midnight.
        /// </summary>
        DateTime hoje = DateTime.Now;
        //Constructor
        public AgendaSemanaPage()
        {
            
            InitializeComponent();
            // The constructor resets the scale to 1; the tap handlers raise it to 1.1 once a day
            // is chosen.
            aoLayout.Scale = 1;
            // Each weekday label shows only the day of the month, counted forward from today
            // rather than from a fixed Monday. AddDays rolls over month ends, so if today is the
            // 30th of a 31-day month the labels read 30, 31, 1, 2, 3, 4.
            segDia.Text = Convert.ToString(hoje.Day);
            terDia.Text = Convert.ToString(hoje.AddDays(1).Day);
            quaDia.Text = Convert.ToString(hoje.AddDays(2).Day);
            quiDia.Text = Convert.ToString(hoje.AddDays(3).Day);
            sexDia.Text = Convert.ToString(hoje.AddDays(4).Day);
            sabDia.Text = Convert.ToString(hoje.AddDays(5).Day);



            iconCor.Color = PelaConfig.Color;



            // Every day panel except segLayout starts hidden, so at most one day's lessons are
            // visible when the page opens.
            sabLayout.IsVisible = false;
            quasLayout.IsVisible = false;
            quiLayout.IsVisible = false;
            sexLayout.IsVisible = false;
            tersLayout.IsVisible = false;
        }

        private Sessao sessao { get; set; }

     


        /// <summary>
        /// Chains to the parameterless constructor first, so InitializeComponent has created lbNome
        /// before it is set here.
        /// </summary>
        public AgendaSemanaPage(Sessao sessao) : this()
        {
            this.sessao = sessao;

            // The pattern match only assigns the name when deserialization gives an Aluno. A JSON
            // "null" session yields null, the match fails, and the label is left unchanged.
            if (JsonConvert.DeserializeObject<Aluno>(sessao.Sessao1) is Aluno aluno)
            {
                lbNome.Text = aluno.Nome;
            }
        }


        async void btnVoltar_Click(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Creates a new DataTemplate on every read. Each cell it builds gets its own grid from
        /// CriarCelulaHorario.
        /// </summary>
        private static DataTemplate HorarioTemplate => new DataTemplate(CriarCelulaHorario);

        private static object CriarCelulaHorario()
        {
            var grid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The first column has a fixed width of 40 for the lesson time, and the second takes
            // the remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var hora = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromRgb(128, 128, 128),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Binds to the row item's Hora property, so each row item must expose it for the time
            // to appear.
            hora.SetBinding(Label.TextProperty, "Hora");
            Grid.SetRow(hora, 0);
            Grid.SetColumn(hora, 0);
            grid.Children.Add(hora);

            // The suffixes must match the row item's property names exactly, because they are
            // joined into binding paths such as "BackGroundColorSeg" and "SelectedChangeSeg". A
            // misspelled path shows no colour or command and does not throw.
            AdicionarDia(grid, 1, "Dom");
            AdicionarDia(grid, 2, "Seg");
            AdicionarDia(grid, 3, "Ter");
            AdicionarDia(grid, 4, "Qua");
            AdicionarDia(grid, 5, "Qui");
            AdicionarDia(grid, 6, "Sex");
            AdicionarDia(grid, 7, "Sab");

            return new ViewCell { View = grid };
        }

        private static void AdicionarDia(Grid grid, int coluna, string dia)
        {
            var fundo = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            // The cell colour and its tap command both come from the row item, so each day cell
            // can be coloured and tapped on its own.
            fundo.SetBinding(VisualElement.BackgroundColorProperty, "BackGroundColor" + dia);
            var toque = new TapGestureRecognizer();
            toque.SetBinding(TapGestureRecognizer.CommandProperty, "SelectedChange" + dia);
            fundo.GestureRecognizers.Add(toque);
            Grid.SetRow(fundo, 0);
            Grid.SetColumn(fundo, coluna);
            grid.Children.Add(fundo);

            // The label is added after the BoxView in the same cell, so it is drawn on top of it.
            var titulo = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The title uses the same background binding as the BoxView under it, so the label
            // does not show a different colour on top of the cell.
            titulo.SetBinding(VisualElement.BackgroundColorProperty, "BackGroundColor" + dia);
            titulo.SetBinding(Label.TextProperty, "Title" + dia);
            Grid.SetRow(titulo, 0);
            Grid.SetColumn(titulo, coluna);
            grid.Children.Add(titulo);
        }

    }
}
