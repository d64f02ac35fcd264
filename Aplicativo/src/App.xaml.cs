/*
 * Builds the app at startup: registers a base configuration in the IoC container, resolves it,
 * runs its registration, initialization and sync steps, then creates Portuguese and English
 * translation models.
 */
using Aplicativo.Tradutor;
using Base;
using Base.BaseApp;
using Base.Interfaces;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Static so other code can reach both translation models without an App instance; each
        /// stays null until the constructor runs.
        /// </summary>
        public static TradutorModel TradutorModelPT;
        public static TradutorModel TradutorModelEN;
        private IConfiguracaoBase _configuracaoBase;
        
        public App()
        {
            InitializeComponent();
        
            // Must come before Resolve below, which reads this registration back.
            BaseApp.IoC.RegisterType<IConfiguracaoBase>(new ConfiguracaoBase());
            _configuracaoBase = BaseApp.IoC.Resolve<IConfiguracaoBase>();
        
            _configuracaoBase.RegisterTypes();
            _configuracaoBase.Init();
            _configuracaoBase.Sincronizar();
        
            // Troca a lingua
        
            TradutorModelPT = new TradutorModel(new CultureInfo("pt"));
            TradutorModelEN = new TradutorModel(new CultureInfo("en"));
        
            // FIM - Troca a lingua
        }

        /// <summary>
        /// Start, sleep and resume hooks do nothing.
        /// </summary>
        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
