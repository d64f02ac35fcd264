// Stand-in for CarouselView.FormsPlugin (not served by the registry): a view that shows the item at
// Position through ItemTemplate; a swipe (Deslizar) changes Position and runs PositionSelectedCommand.
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null, propertyChanged: (b, o, n) => ((CarouselViewControl)b).MostrarItem());
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CarouselViewControl)b).MostrarItem());
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(CarouselViewOrientation), typeof(CarouselViewControl), CarouselViewOrientation.Horizontal);
        // As a renderer does when it first shows the carousel, the position shown is selected once the command is there.
        public static readonly BindableProperty PositionSelectedCommandProperty = BindableProperty.Create(nameof(PositionSelectedCommand), typeof(ICommand), typeof(CarouselViewControl), propertyChanged: (b, o, n) => ((CarouselViewControl)b).PosicaoSelecionada());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null, propertyChanged: (b, o, n) => ((CarouselViewControl)b).MostrarItem());

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public CarouselViewOrientation Orientation { get => (CarouselViewOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public ICommand PositionSelectedCommand { get => (ICommand)GetValue(PositionSelectedCommandProperty); set => SetValue(PositionSelectedCommandProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        /// <summary>The item shown now, or null.</summary>
        public object ItemAtual => ItemsSource?.Cast<object>().ElementAtOrDefault(Position);

        /// <summary>A swipe to the page at posicao: it is shown, then the position is selected.</summary>
        public void Deslizar(int posicao)
        {
            Position = posicao;
            PosicaoSelecionada();
        }

        void PosicaoSelecionada()
        {
            if (ItemAtual != null && PositionSelectedCommand?.CanExecute(null) == true)
                PositionSelectedCommand.Execute(null);
        }

        void MostrarItem()
        {
            var item = ItemAtual;
            if (item == null || ItemTemplate == null)
            {
                Content = null;
                return;
            }
            if (Content != null && Content.BindingContext == item)
                return;
            var conteudo = (Xamarin.Forms.View)ItemTemplate.CreateContent();
            conteudo.BindingContext = item;
            Content = conteudo;
        }
    }
}
