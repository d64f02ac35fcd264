/*
 * Sets up the app by registering repositories, services and view models in the shared container.
 * On Init it loads the stored user and configuration, then opens either the weekly agenda or the
 * login screen. The login action registered here downloads the user's appointments, rewrites the
 * local copy and schedules a reminder for each before opening the agenda. RegisterTypes must run
 * before Init, since Init resolves its repositories from the container. The update methods keep
 * the in-memory user and configuration in step with what they write.
 */
using Aplicativo.ViewModels;
using Base;
using Base.BaseApp;
using Base.Interfaces;
using Base.Models.Configuracao;
using Base.Repository.Interfaces.Configuracao;
using Base.ViewModels.Base.Interfaces;
using System;
using Aplicativo.Login.ViewModels;
using Aplicativo.Login.Repository.Interfaces;
using Aplicativo.Services.Interfaces;

namespace Aplicativo
{
    class ConfiguracaoBase: IConfiguracaoBase
    {
        public ConfiguracaoModel ConfiguracaoModel { get; set; }
        public IUsuario UsuarioModel { get; set; }
        private IConfiguracaoRepository _configuracaoRepository;
        private IUsuarioRepository _usuarioRepository;

        /// <summary>
        /// These are implemented explicitly, so they can be read or set only through an
        /// IConfiguracaoBase reference.
        /// </summary>
        string IConfiguracaoBase.App { get ; set ; } = "Agenda";
        string IConfiguracaoBase.DB { get ; set ; } = "Agenda.db3";
        int IConfiguracaoBase.SecondsTimeoutApi { get ; set ; } = 30;
        public int quantidadeMostrarAnuncio { get ; set ; }

        public void RegisterTypes()
        {
            Base.BaseApp.IoC.RegisterType<Login.Repository.UsuarioRepository, IUsuarioRepository>();
            Base.BaseApp.IoC.RegisterType<Base.ViewModels.Base.NavigationService, INavigationService>();
            Base.BaseApp.IoC.RegisterType<Base.ViewModels.Base.DialogService, IDialogService>();

            // This action reads UsuarioModel, so the current user must already be set when it is
            // invoked.
            var loginAction = new Login.ViewModels.LoginAction(async () =>
            {
                // A Codigo of zero or less skips the download and goes straight to the agenda.
                if(UsuarioModel.Codigo > 0)
                {
                    await BaseApp.IoC.Resolve<IDialogService>().MostrarLoading();
                    var agendamentoRepository = BaseApp.IoC.Resolve<Repository.Interfaces.IAgendamentoRepository>();
                    var retorno = await BaseApp.IoC.Resolve<IAgendamentoService>().Get(UsuarioModel.Codigo);
                    if (retorno != null)
                    {
                        // Local appointments are replaced only once the fetch has succeeded; if it
                        // fails (null) the device keeps the ones it has.
                        agendamentoRepository.DeleteAll();
                        // This view model schedules each stored appointment's reminder below.
                        var agendaAddViewModel = new AgendaAddViewModel(Base.BaseApp.IoC.Resolve<INavigationService>(), Base.BaseApp.IoC.Resolve<IDialogService>(), Base.BaseApp.IoC.Resolve<IAgendamentoService>(), Base.BaseApp.IoC.Resolve<Repository.Interfaces.IAgendamentoRepository>(), DateTime.Now);
                        foreach(var agendamento in retorno)
                        {
                            agendamentoRepository.Inserir(agendamento);
                            agendaAddViewModel.AgendarNotificacao(agendamento);
                        }
                    }

                }
                // Reached whether the download was skipped, failed or succeeded.
                BaseApp.IoC.Resolve<INavigationService>().PushMain<AgendaSemanaViewModel>();
            });
            Base.BaseApp.IoC.RegisterType<Base.Interfaces.IAction>(loginAction);
            Base.BaseApp.IoC.RegisterType<LoginViewModel>();
            Base.BaseApp.IoC.RegisterType<CadastroViewModel>();
            Base.BaseApp.IoC.RegisterType<Login.Services.UsuarioService, Login.Services.Interfaces.IUsuarioService>();
            Base.BaseApp.IoC.RegisterType<Login.Services.RecuperarSenhaService, Login.Services.Interfaces.IRecuperarSenhaService>();
            Base.BaseApp.IoC.RegisterType<Agenda.Services.Agenda.AgendamentoService, IAgendamentoService>();
            Base.BaseApp.IoC.RegisterType<Base.Services.Device.DeviceService, Base.Interfaces.IDeviceService>();
            Base.BaseApp.IoC.RegisterType<Base.Repository.Configuracao.ConfiguracaoRepository, IConfiguracaoRepository>();
            Base.BaseApp.IoC.RegisterType<Repository.AgendamentoRepository, Repository.Interfaces.IAgendamentoRepository>();
            Base.BaseApp.IoC.RegisterType<AgendaSemanaViewModel>();
            Base.BaseApp.IoC.RegisterType<AgendaAddViewModel>();
            Base.BaseApp.IoC.RegisterType<AgendamentoViewModel>();
            Base.BaseApp.IoC.RegisterType<Login.ViewModels.RedefinirSenhaViewModel>();
            // Build comes last, so every registration above is in place before anything is
            // resolved.
            Base.BaseApp.IoC.Build();
        }

        public void Init()
        {
            _configuracaoRepository = BaseApp.IoC.Resolve<IConfiguracaoRepository>();
            _usuarioRepository = BaseApp.IoC.Resolve<IUsuarioRepository>();
            // The first stored user, if any, counts as logged in; if a repository did not resolve,
            // the null-conditional leaves that model null.
            UsuarioModel = _usuarioRepository?.FirstOrDefault();
            ConfiguracaoModel = _configuracaoRepository?.FirstOrDefault();

            if (UsuarioModel != null)
                BaseApp.IoC.Resolve<INavigationService>().PushMain<AgendaSemanaViewModel>();
            else
                BaseApp.IoC.Resolve<INavigationService>().PushMain<Login.ViewModels.LoginViewModel>();
        }

        /// <summary>
        /// The choice between insert and update depends on the in-memory UsuarioModel, not on what
        /// the table holds; afterwards the in-memory user is replaced.
        /// </summary>
        public void AtualizarUsuarioLogado(IUsuario usuarioModel)
        {
            if (UsuarioModel == null)
                _usuarioRepository.Insert(usuarioModel as Login.Models.UsuarioModel);
            else
                _usuarioRepository.Update(usuarioModel as Login.Models.UsuarioModel);

            UsuarioModel = usuarioModel;
        }

        /// <summary>
        /// The first call creates and inserts the row; later calls change MostrarAnuncio on the
        /// same object and update it.
        /// </summary>
        public void AtualizarConfiguracao(bool mostrarAnuncio)
        {
            if (ConfiguracaoModel == null)
            {
                ConfiguracaoModel = new ConfiguracaoModel();
                ConfiguracaoModel.MostrarAnuncio = mostrarAnuncio;
                _configuracaoRepository.Insert(ConfiguracaoModel);
            }
            else
            {
                ConfiguracaoModel.MostrarAnuncio = mostrarAnuncio;
                _configuracaoRepository.Update(ConfiguracaoModel);
            } 
        }

        /// <summary>
        /// Clears both the stored users and the in-memory one, so a later Init opens the login
        /// screen.
        /// </summary>
        public void RemoverAllUsuario()
        {            
            _usuarioRepository.DeleteAll();
            UsuarioModel = null;
        }

        /// <summary>
        /// Callers cannot await this async void method. The user is asked only while no
        /// configuration exists, and any failure is ignored, so the question comes back on a later
        /// call.
        /// </summary>
        public async void Sincronizar()
        {
            try
            {               
                if (ConfiguracaoModel == null) 
                    AtualizarConfiguracao(await BaseApp.IoC.Resolve<IDialogService>().MostrarAnuncio());
            }
            catch
            {

            }
        }
    }
}
