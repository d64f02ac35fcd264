/*
 * Navigates by view model type. It derives the page type from the view model's full name, creates
 * the page, attaches a view model as its binding context, and then either makes it the root of a
 * new navigation stack or pushes it onto the current one. Without arguments the view model comes
 * from the container; with arguments a new one is built through the matching constructor.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Base.ViewModels.Base
{
    public class NavigationService : Interfaces.INavigationService
    {
        public void PushMain<T>()
        {
            Application.Current.MainPage = new NavigationPage(GetPage<T>());
        }

        public async Task PushAsync<T>()
        {
            await Application.Current.MainPage.Navigation.PushAsync(GetPage<T>());
        }

        public void PushMain<T>(params object[] args)
        {
            Application.Current.MainPage = new NavigationPage(GetPage<T>(args));
        }

        public async Task PushAsync<T>(params object[] args)
        {
            await Application.Current.MainPage.Navigation.PushAsync(GetPage<T>(args));
        }

        public async Task PopAsync()
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        public async Task PopToRootAsync()
        {
            await Application.Current.MainPage.Navigation.PopToRootAsync();
        }

        static Type GetTipoPagina<T>()
        {
            return Type.GetType(GetNameSpacePage<T>());
        }

        static string GetNameSpacePage<T>()
        {
            var type = typeof(T);
            // Base.ViewModels.HomeViewModel becomes Base.View.HomePage in the view model's own
            // assembly; a name that matches no type gives null, and Activator then throws.
            return type.FullName.Replace(".ViewModels", ".View").Replace("ViewModel", "Page")
                + ", " + type.Assembly.GetName().Name;
        }

        static Page GetPage<T>(params object[] args)
        {
            // The page type needs a public parameterless constructor and must derive from Page.
            var page = Activator.CreateInstance(GetTipoPagina<T>()) as Page;

            var viewModel = Activator.CreateInstance(typeof(T), args);

            page.BindingContext = viewModel;

            return page;
        }

        static Page GetPage<T>()
        {
            var page = Activator.CreateInstance(GetTipoPagina<T>()) as Page;

            var viewModel = BaseApp.IoC.Resolve<T>();

            page.BindingContext = viewModel;

            return page;
        }
    }
}
