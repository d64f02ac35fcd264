/*
 * Links a control's event to a bound ICommand. On attach it finds the event by name through
 * reflection, builds a delegate of that event's handler type aimed at a private method, and hooks
 * it in; detach undoes all of this. EventName must be set before the behavior is attached.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Base.Behaviors
{
    /// <summary>
    /// Runs Command when the element's event named EventName fires; its bindings follow the
    /// element's BindingContext.
    /// </summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        EventInfo _evento;
        Delegate _manipulador;

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            // Behaviors do not inherit the element's BindingContext, so it is copied here and then
            // followed on every change, which lets Command bindings resolve.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += AoMudarContexto;
            _evento = bindable.GetType().GetRuntimeEvent(EventName);
            // One private method serves any event whose handler takes object and an
            // EventArgs-derived argument, since delegate creation accepts that parameter
            // contravariance.
            _manipulador = Delegate.CreateDelegate(_evento.EventHandlerType, this, typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(AoDispararEvento)));
            _evento.AddEventHandler(bindable, _manipulador);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            _evento.RemoveEventHandler(bindable, _manipulador);
            bindable.BindingContextChanged -= AoMudarContexto;
            BindingContext = null;
            base.OnDetachingFrom(bindable);
        }

        void AoMudarContexto(object sender, EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        void AoDispararEvento(object sender, EventArgs e)
        {
            // The event args become the command parameter, for example DateChangedEventArgs for
            // DateSelected.
            if (Command != null && Command.CanExecute(e))
                Command.Execute(e);
        }
    }
}
