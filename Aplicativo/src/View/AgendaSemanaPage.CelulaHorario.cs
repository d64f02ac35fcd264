/*
 * Builds the row template for a weekly schedule list: each row is a one-row grid with an hour
 * label in a 40-unit column and one tappable cell per weekday in columns 1 to 7. The cells hold no
 * data of their own; every shown value comes from bindings on the row's binding context, whose
 * property names are formed by appending a three-letter day suffix, e.g. "TitleSeg" or
 * "SelectedChangeSeg".
 */
using Xamarin.Forms;

namespace Aplicativo.View
{
    public partial class AgendaSemanaPage : ContentPage
    {
        /// <summary>
        /// Expression-bodied, so each read creates a new DataTemplate; the template calls
        /// CriarCelulaHorario to build every cell it produces.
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
            // Binds to the row item's "Hora" property.
            hora.SetBinding(Label.TextProperty, "Hora");
            Grid.SetRow(hora, 0);
            Grid.SetColumn(hora, 0);
            grid.Children.Add(hora);

            // Columns 1 to 7 run from Sunday to Saturday; each suffix must match the bound item's
            // property names exactly, or that day's color, title and command stay unbound.
            AdicionarDia(grid, 1, "Dom");
            AdicionarDia(grid, 2, "Seg");
            AdicionarDia(grid, 3, "Ter");
            AdicionarDia(grid, 4, "Qua");
            AdicionarDia(grid, 5, "Qui");
            AdicionarDia(grid, 6, "Sex");
            AdicionarDia(grid, 7, "Sab");

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Puts two views in the same grid cell: a BoxView as the colored, tappable background and
        /// a Label drawn above it.
        /// </summary>
        private static void AdicionarDia(Grid grid, int coluna, string dia)
        {
            var fundo = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1
            };
            fundo.SetBinding(VisualElement.BackgroundColorProperty, "BackGroundColor" + dia);
            var toque = new TapGestureRecognizer();
            // With suffix "Qua", the bound command is "SelectedChangeQua"; it runs when the
            // BoxView is tapped.
            toque.SetBinding(TapGestureRecognizer.CommandProperty, "SelectedChange" + dia);
            fundo.GestureRecognizers.Add(toque);
            Grid.SetRow(fundo, 0);
            Grid.SetColumn(fundo, coluna);
            grid.Children.Add(fundo);

            var titulo = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The label binds to the same color property as the box, so its own background matches
            // the box beneath it.
            titulo.SetBinding(VisualElement.BackgroundColorProperty, "BackGroundColor" + dia);
            titulo.SetBinding(Label.TextProperty, "Title" + dia);
            Grid.SetRow(titulo, 0);
            Grid.SetColumn(titulo, coluna);
            grid.Children.Add(titulo);
        }

    }
}
