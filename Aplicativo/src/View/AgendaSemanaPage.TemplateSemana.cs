/*
 * Builds the week view in code as a grid with a row of day numbers, a row of day names, and a list
 * of time slots filling the rest. Every label and the list are bound by property-path strings, so
 * the binding context must expose properties with exactly those names. TemplateDias calls
 * CriarTemplateSemana each time it loads, so each week page gets its own grid. The list's header
 * and footer come from CriarAnuncio, and BuscarRecurso looks up resources on the page first and
 * then on the application.
 */
using Aplicativo.Tradutor;
using Xamarin.Forms;

namespace Aplicativo.View
{
    public partial class AgendaSemanaPage : ContentPage
    {
        #region Templates

        /// <summary>
        /// The week pages' template: it loads the week grid that CriarTemplateSemana builds.
        /// </summary>
        private sealed class TemplateDias
        {
            internal object[] parentValues;
            /// <summary>
            /// root must be set before LoadDataTemplate runs, because the call dereferences it
            /// without a check.
            /// </summary>
            internal AgendaSemanaPage root;

            internal object LoadDataTemplate()
            {
                return root.CriarTemplateSemana();
            }
        }

        /// <summary>
        /// The index of each entry sets its column and the text of its binding paths: index 0 goes
        /// in column 1 and binds "BackGroudDom", while its number label binds "Dia1".
        /// </summary>
        private static readonly string[] DiasSemana = { "Dom", "Seg", "Ter", "Qua", "Qui", "Sex", "Sab" };

        private object CriarTemplateSemana()
        {
            var grade = new Grid
            {
                ColumnSpacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The two Auto rows hold the numbers and names, and the Star row gives the list all
            // remaining height.
            grade.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grade.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grade.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grade.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grade.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Números dos dias
            for (int i = 0; i < DiasSemana.Length; i++)
            {
                var numeroDia = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(numeroDia, 0);
                Grid.SetColumn(numeroDia, i + 1);
                numeroDia.SetBinding(VisualElement.BackgroundColorProperty, "BackGroud" + DiasSemana[i]);
                // With stringFormat "{0:dd}", a DateTime value shows only its two-digit day, so
                // the 5th shows as "05".
                numeroDia.SetBinding(Label.TextProperty, new Binding("Dia" + (i + 1), stringFormat: "{0:dd}"));
                numeroDia.SetBinding(Label.TextColorProperty, "CorDia" + (i + 1));
                grade.Children.Add(numeroDia);
            }

            // Nomes dos dias
            for (int i = 0; i < DiasSemana.Length; i++)
            {
                var nomeDia = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(nomeDia, 1);
                Grid.SetColumn(nomeDia, i + 1);
                nomeDia.SetBinding(VisualElement.BackgroundColorProperty, "BackGroud" + DiasSemana[i]);
                // The name label binds to a path equal to the array entry itself, such as "Dom".
                nomeDia.SetBinding(Label.TextProperty, DiasSemana[i]);
                nomeDia.SetBinding(Label.TextColorProperty, "Cor" + DiasSemana[i]);
                grade.Children.Add(nomeDia);
            }

            var lista = new ListView
            {
                BackgroundColor = Color.FromHex("#F5F5F5"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true,
                RowHeight = 50,
                SelectionMode = ListViewSelectionMode.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(lista, 2);
            Grid.SetColumn(lista, 0);
            // A span of 8 covers column 0 and the seven day columns, so the list runs under the
            // whole header.
            Grid.SetColumnSpan(lista, 8);
            lista.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            lista.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "lstAgenda");
            lista.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            // The cast throws if the resource found under this key is not a Color.
            lista.RefreshControlColor = (Color)BuscarRecurso("CorPrincipal");
            lista.Header = CriarAnuncio("IsVisibleAnuncioHeader");
            // Each row cell is built by CriarCelulaHorario.
            lista.ItemTemplate = new DataTemplate(CriarCelulaHorario);
            lista.Footer = CriarAnuncio("IsVisibleAnuncioFooter");
            grade.Children.Add(lista);

            return grade;
        }

        /// <summary>
        /// Builds an ad block whose visibility is bound to the given path, so the header and footer
        /// can be toggled separately.
        /// </summary>
        private StackLayout CriarAnuncio(string caminhoVisibilidade)
        {
            var anuncio = new StackLayout { Spacing = 0d };
            anuncio.SetBinding(VisualElement.IsVisibleProperty, caminhoVisibilidade);

            // While the bound visibility is false, this trigger forces the height request to 0.
            // When the visibility turns true, the trigger stops applying and the earlier height
            // request returns.
            var ocultar = new Trigger(typeof(StackLayout))
            {
                Property = VisualElement.IsVisibleProperty,
                Value = false
            };
            ocultar.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 0d });
            anuncio.Triggers.Add(ocultar);

            anuncio.Children.Add(new ContentView
            {
                BackgroundColor = Color.White,
                ControlTemplate = (ControlTemplate)BuscarRecurso("AdControlTemplate")
            });
            return anuncio;
        }

        /// <summary>
        /// A key missing from the page's resources falls through to the application's dictionary,
        /// whose indexer throws if the key is absent there too.
        /// </summary>
        private object BuscarRecurso(string chave)
        {
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
                return valor;
            return Application.Current.Resources[chave];
        }

        #endregion
    }
}
