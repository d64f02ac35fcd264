/*
 * Builds the visual content of a data template: a one-row grid holding four month buttons placed
 * in columns 0 to 3. Each button binds its margin, background, command, text and text color to
 * properties of the binding context whose names end in the button's number. The text binding uses
 * a value converter fetched by resource key, searched first through parentValues and then through
 * the current application. A missing key throws.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Aplicativo.View
{
    public partial class AgendaSemanaPage : ContentPage
    {
        private sealed partial class MesesTemplate
        {
            internal object[] parentValues;
            internal AgendaSemanaPage root;

            /// <summary>
            /// Returns a new grid on each call, so every templated item gets its own set of
            /// buttons.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Grid grade = new Grid();
                grade.ColumnSpacing = 0;
                grade.HorizontalOptions = LayoutOptions.FillAndExpand;
                grade.RowSpacing = 0;
                grade.VerticalOptions = LayoutOptions.FillAndExpand;
                grade.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grade.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                grade.Children.Add(CriarBotaoMes(1));
                grade.Children.Add(CriarBotaoMes(2));
                grade.Children.Add(CriarBotaoMes(3));
                grade.Children.Add(CriarBotaoMes(4));

                return grade;
            }

            /// <summary>
            /// The number from 1 to 4 sets both the column (numero - 1) and the property-name
            /// suffix. For example, 2 gives column 1 and bindings to Margin2, BackGroudMes2,
            /// Mes2Command, Mes2 and ColorMes2.
            /// </summary>
            private Button CriarBotaoMes(int numero)
            {
                Button botao = new Button();
                botao.SetValue(Grid.RowProperty, 0);
                botao.SetValue(Grid.ColumnProperty, numero - 1);
                botao.SetBinding(Button.MarginProperty, "Margin" + numero);
                botao.SetBinding(Button.BackgroundColorProperty, "BackGroudMes" + numero);
                botao.SetValue(Button.BorderRadiusProperty, 0);
                botao.SetBinding(Button.CommandProperty, "Mes" + numero + "Command");
                botao.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button));
                botao.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The lookup runs once per button and throws KeyNotFoundException if the key is
                // absent. In that case the grid is never returned.
                IValueConverter conversor = (IValueConverter)BuscarRecurso("DateFormateCaseUpperConverter");
                // The Mes value goes through the converter, which receives "MMMM" as its
                // parameter.
                botao.SetBinding(Button.TextProperty, new Binding("Mes" + numero, converter: conversor, converterParameter: "MMMM"));
                botao.SetBinding(Button.TextColorProperty, "ColorMes" + numero);
                botao.VerticalOptions = LayoutOptions.FillAndExpand;
                return botao;
            }

            /// <summary>
            /// Parents are checked in array order, and the first match wins. A null parentValues
            /// skips straight to the current application's resources.
            /// </summary>
            private object BuscarRecurso(string chave)
            {
                object valor;
                if (parentValues != null)
                {
                    foreach (object pai in parentValues)
                    {
                        VisualElement elemento = pai as VisualElement;
                        if (elemento != null && elemento.Resources != null && elemento.Resources.TryGetValue(chave, out valor))
                        {
                            return valor;
                        }

                        Application aplicacao = pai as Application;
                        if (aplicacao != null && aplicacao.Resources != null && aplicacao.Resources.TryGetValue(chave, out valor))
                        {
                            return valor;
                        }
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(chave, out valor))
                {
                    return valor;
                }

                throw new KeyNotFoundException("StaticResource not found for key " + chave);
            }
        }
    }
}
