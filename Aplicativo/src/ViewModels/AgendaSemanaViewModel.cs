/*
 * Runs a week-by-week agenda screen. It keeps a carousel of week pages, each a grid of 24 hour
 * rows with one column per weekday, plus a strip of the twelve months in three rows, and fills the
 * cells from locally stored appointments. Data is the shared state: swipes, the date picker and
 * month tiles move it, and AtualizarCarouselViewPorData then places Posicao on the page that holds
 * it, grows or rebuilds the page list, and loads that page on a background task. Cell taps go
 * through one handler per weekday, which select a free cell, open the add form on a second tap, or
 * open the appointment page for a filled cell; Limpar undoes the previous selection through
 * IdUltimaLista and DiaUltimoLista. Sync, pull-to-refresh and logout send local appointments to
 * the server service in one batch, and logout also wipes them and the stored user. Most methods
 * index CarouselView[Posicao] without a range check, so Posicao has to stay inside the page list.
 */
using Aplicativo.Models;
using Aplicativo.Repository;
using Aplicativo.Repository.Interfaces;
using Aplicativo.Services;
using Aplicativo.Services.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Base.ViewModels.Base;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Globalization;
using Base.ViewModels.Base.Interfaces;
using Aplicativo.Models.Enums;
using Aplicativo.Tradutor;
using Aplicativo.Login.ViewModels;
using Base.Interfaces;

namespace Aplicativo.ViewModels
{
    /// <summary>
    /// The page binds to the public properties and Command objects of this view model. Navigation,
    /// dialogs, the appointment service and the repository come in through the constructor, and the
    /// stored configuration is resolved from the app container.
    /// </summary>
    class AgendaSemanaViewModel: BaseViewModel
    {
        #region atributos


        /// <summary>
        /// _data backs Data. Nothing in this class writes the field directly, so every change goes
        /// through the setter and notifies the bound views.
        /// </summary>
        private DateTime _data;
        /// <summary>
        /// Data is the date the screen is centred on. Within this class only AlterarData writes it.
        /// The constructor starts it at the current local time, swipes move it by whole weeks, and
        /// month tiles set it to the first of a month, so it can carry a time of day; the page
        /// logic therefore compares .Date wherever a day has to match.
        /// </summary>
        public DateTime Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                // The setter does not compare the old and new values, so assigning the same date
                // still raises PropertyChanged to the bound views.
                OnPropertyChanged(nameof(Data));
            }
        }

        private DateTime _dataMinima;
        /// <summary>
        /// DataMinima is set once in the constructor, to 1 January 1900, and is only exposed for
        /// binding; nothing in this class reads it back.
        /// </summary>
        public DateTime DataMinima
        {
            get
            {
                return _dataMinima;
            }
            set
            {
                _dataMinima = value;
                OnPropertyChanged(nameof(DataMinima));
            }
        }

        /// <summary>
        /// This margin is given to the highlighted month tile in AtualizarDadosCarouselViewMes.
        /// Thickness takes left, top, right and bottom, so the tile gets 3 on three sides and 0 at
        /// the bottom.
        /// </summary>
        private Thickness MargemSelecionado = new Thickness(3, 3, 3, 0);


        private int _Posicao;
        /// <summary>
        /// Posicao is the index of the week page currently shown in CarouselView. After a full
        /// rebuild it is 52, the page whose seed is Data itself. Many methods read
        /// CarouselView[Posicao] directly, so the value must point at an existing page whenever one
        /// of them runs.
        /// </summary>
        public int Posicao
        {
            get
            {
                return _Posicao;
            }
            set
            {
                _Posicao = value;
                OnPropertyChanged(nameof(Posicao));
            }
        }

        private int _PosicaoMes;
        /// <summary>
        /// PosicaoMes is the visible row of the month strip. AtualizarDadosCarouselViewMes sets it
        /// from the month of the date it receives: 0 for January to April, 1 for May to August, and
        /// 2 for September to December.
        /// </summary>
        public int PosicaoMes
        {
            get
            {
                return _PosicaoMes;
            }
            set
            {
                _PosicaoMes = value;
                OnPropertyChanged(nameof(PosicaoMes));
            }
        }



        private ObservableCollection<CarouseMes> _carouselViewMes;
        /// <summary>
        /// CarouselViewMes holds the three rows of four months built by GerarCarouselViewMes. Only
        /// Init builds it, so its tiles keep the year Data had at startup, even after swipes move
        /// Data into another year.
        /// </summary>
        public ObservableCollection<CarouseMes> CarouselViewMes
        {
            get
            {
                return _carouselViewMes;
            }
            set
            {
                _carouselViewMes = value;
                OnPropertyChanged(nameof(CarouselViewMes));
            }
        }

        private ObservableCollection<Carousel> _carouselView;
        /// <summary>
        /// CarouselView holds the week pages in ascending date order. Replacing the collection
        /// through this setter hands bound views a new list, while AdicionarCarouselFinal appends
        /// to the existing one. executePositionSelected relies on that ascending order when a
        /// higher index means a later week.
        /// </summary>
        public ObservableCollection<Carousel> CarouselView
        {
            get
            {
                return _carouselView;
            }
            set
            {
                _carouselView = value;
                OnPropertyChanged(nameof(CarouselView));
            }
        }

        private string _titulo;
        /// <summary>
        /// Titulo is the four-digit year shown above the grid. Only AlterarTitulo writes it, at
        /// startup and after each date change handled by AtualizarCarouselViewPorData.
        /// </summary>
        public string Titulo
        {
            get { return _titulo; }
            set
            {
                _titulo = value;
                OnPropertyChanged(nameof(Titulo));
            }
        }

        /// <summary>
        /// canExecutePositionSelected starts false, so the first PositionSelected call only records
        /// posicaoAnterior and dataAnterior. During a call it is cleared while the new date is
        /// computed and set again at the end.
        /// </summary>
        private bool canExecutePositionSelected;
        /// <summary>
        /// _limparUltimoSelecionado lets Limpar run while it is true. The AtualizarDados message
        /// sets it to false, and Limpar sets it back after skipping exactly one call.
        /// </summary>
        private bool _limparUltimoSelecionado = true;
        /// <summary>
        /// _agendamentoRepository is the local store. It is read on every page load and written by
        /// sync and logout. _agendamentoService is used here only for the batch upload in
        /// EnviarDadosParaServidor. Both instances are also handed to the pages this view model
        /// pushes.
        /// </summary>
        private IAgendamentoRepository _agendamentoRepository;
        private IAgendamentoService _agendamentoService;

        /// <summary>
        /// _dialogService provides loading overlays, toasts, alerts, ads, the purchase flow and
        /// device registration. _navigationService pushes the add and appointment pages and resets
        /// to login on logout.
        /// </summary>
        private IDialogService _dialogService;
        private INavigationService _navigationService;
        /// <summary>
        /// _configuracaoBase is resolved from the container rather than injected. The Codigo and
        /// CodigoDevice fields of its UsuarioModel decide whether sync and logout send anything to
        /// the server.
        /// </summary>
        private IConfiguracaoBase _configuracaoBase;

        /// <summary>
        /// dataAnterior and posicaoAnterior hold the date and page index recorded after the last
        /// swipe or picker change. executePositionSelected compares the new Posicao with
        /// posicaoAnterior to choose the direction of the week step.
        /// </summary>
        private DateTime dataAnterior;
        /// <summary>
        /// datainicial and datamax are the first and last seed dates of the page window, not the
        /// first and last days shown. datainicial is Data minus 364 days and changes only on a
        /// rebuild. datamax starts 672 days after it and moves forward 7 days with each page
        /// appended.
        /// </summary>
        private DateTime datainicial;
        private DateTime datamax;
        /// <summary>
        /// _dia is the offset in days from datainicial to the seed of the last page.
        /// GerarCarouselView leaves it at 672, and each AdicionarCarouselFinal call adds 7.
        /// </summary>
        private int _dia;
        /// <summary>
        /// PosicaoQueTemCorPadraoDoDia and CorPadraoDoDiaSelecionado hold the page index and the
        /// NomeDia value of today's tinted column. PreencherCorDoDiaList sets them, and Limpar
        /// reads them to choose between today's tint and white.
        /// </summary>
        private int PosicaoQueTemCorPadraoDoDia;
        /// <summary>
        /// IdUltimaLista and DiaUltimoLista point at the last selected cell by row Id and NomeDia
        /// value. They start at 0 and the empty string, so a Limpar call before any tap matches no
        /// weekday and only writes row 0 back to itself.
        /// </summary>
        private int IdUltimaLista;
        private int posicaoAnterior;
        private string DiaUltimoLista = "";
        private string CorPadraoDoDiaSelecionado = "";

        #endregion


        /// <summary>
        /// SelectedChangeAdd opens the add form at the current date and time with no appointment
        /// attached.
        /// </summary>
        public Command SelectedChangeAdd { get; set; }
        /// <summary>
        /// DataSelectedChanged reads the Data property, so it has to run after Data already holds
        /// the newly picked date.
        /// </summary>
        public Command DataSelectedChanged { get; set; }
        /// <summary>
        /// PositionSelected compares Posicao with the recorded previous index, so it only moves
        /// Data when Posicao was changed before the command ran.
        /// </summary>
        public Command PositionSelected { get; set; }
        /// <summary>
        /// MostrarDataCommand only invokes MostrarDataCommandAction. The page has to assign that
        /// delegate first, because Invoke on a null delegate throws NullReferenceException and
        /// executeMostrarData has no catch.
        /// </summary>
        public Command MostrarDataCommand { get; set; }
        /// <summary>
        /// AtualizarCommand runs a manual sync, EventosCommand lists today's appointments,
        /// AvaliarCommand opens the store page, SairCommand logs out, and ComprarCommand starts the
        /// purchase flow in the dialog service.
        /// </summary>
        public Command AtualizarCommand { get; set; }
        public Command EventosCommand { get; set; }
        public Command AvaliarCommand { get; set; }
        public Command SairCommand { get; set; }
        public Command ComprarCommand { get; set; }
        /// <summary>
        /// Assigned by the page. It is the only code that executeMostrarData runs.
        /// </summary>
        public Action MostrarDataCommandAction { get; set; }

        /// <summary>
        /// The constructor seeds Data, stores the dependencies, seeds the swipe state, creates the
        /// commands and empty collections, subscribes to two page messages, and finally starts Init
        /// without awaiting it.
        /// </summary>
        public AgendaSemanaViewModel(INavigationService navigationService,
                                        IDialogService dialogService,
                                        IAgendamentoService agendamentoService,
                                        IAgendamentoRepository agendamentoRepository)
        {
            // Data has to be set before Init runs, because Init builds the month strip and the
            // week pages from it.
            AlterarData(DateTime.Now);
            _configuracaoBase = Base.BaseApp.IoC.Resolve<IConfiguracaoBase>();
            // _corDoDia has to be set before Init, because AnalisarDataRetornandoCor returns it
            // for today's header while the pages are being generated, and the month highlight uses
            // it as the text colour.
            _corDoDia = Cores.Current.CorAzul;
            DataMinima = new DateTime(1900, 1, 1);
            _agendamentoRepository = agendamentoRepository;
            _agendamentoService = agendamentoService;
            _dialogService = dialogService;
            _navigationService = navigationService;

            // This seeds the swipe state so the first PositionSelected has a position and date to
            // compare against.
            posicaoAnterior = Posicao;
            dataAnterior = Data;

            // Xamarin Command wraps these async lambdas as plain actions, so Execute returns at
            // the first await and callers do not wait for the page load to finish.
            DataSelectedChanged = new Command(async () => await executeDataSelectedChanged());
            PositionSelected = new Command(executePositionSelected);
            MostrarDataCommand = new Command(executeMostrarData);
            SelectedChangeAdd = new Command(async () => await executeAgendaAdd());

            AtualizarCommand = new Command(executeSincronizarDados);
            EventosCommand = new Command(executeEventos);
            AvaliarCommand = new Command(executeAvalieNos);
            SairCommand = new Command(executeSair);
            ComprarCommand = new Command(executeComprar);

            // The empty collections give bindings non-null lists from the start; Init later
            // replaces both with the generated ones.
            CarouselView = new ObservableCollection<Carousel>();
            this.CarouselViewMes = new ObservableCollection<CarouseMes>();


            // The AtualizarDados message reloads the current page but turns the next Limpar into a
            // no-op. Without that, a cell that is still selected would be reset when the grid
            // redraws.
            MessagingCenter.Subscribe<Aplicativo.View.AgendaSemanaPage>(this, "AtualizarDados", async (Aplicativo.View.AgendaSemanaPage sender) =>
            {
                _limparUltimoSelecionado = false;
                await AtualizarDadosCarouselView(CarouselView[Posicao]);
            });

            // The AtualizarDadosR message reloads the current page and shows the sync toast. It
            // does not touch _limparUltimoSelecionado.
            MessagingCenter.Subscribe<Aplicativo.View.AgendaSemanaPage>(this, "AtualizarDadosR", async (Aplicativo.View.AgendaSemanaPage sender) =>
            {
                await AtualizarDadosCarouselView(CarouselView[Posicao]);
                await _dialogService.MostrarToast(TradutorModel.Current.Sincronizacao);
            });

            // Init is async void. The constructor returns before the data loads, and Init logs its
            // own errors rather than passing them on.
            Init();
        }

        /// <summary>
        /// Init fixes the order of steps. The pages have to exist before PosicaoData can search
        /// them, and Posicao has to be set before AtualizarDados indexes CarouselView[Posicao].
        /// </summary>
        private async void Init()
        {
            // The try wraps the whole startup, so one failure stops the remaining steps, while the
            // finally still removes the overlay.
            try
            {
                // The overlay is awaited before any page is generated, so it covers the page
                // generation and the first load.
                await _dialogService.MostrarLoading();

                AlterarTitulo(Data);
                // The strip is built from the 1st of Data's month. That gives GerarCarouselViewMes
                // a first-of-month date, so every tile holds the first day of its month.
                List<CarouseMes> carouseMes = GerarCarouselViewMes(new DateTime(Data.Year, Data.Month, 1));
                this.CarouselViewMes = new ObservableCollection<CarouseMes>(carouseMes);

                // Building the window also sets datainicial, datamax and _dia as side effects, and
                // the range test and page appending depend on them later.
                List<Carousel> carouselView = GerarCarouselView(Data);
                this.CarouselView = new ObservableCollection<Carousel>(carouselView);

                // datainicial is exactly 52 weeks before Data, so this search finds Data on page
                // index 52.
                Posicao = PosicaoData(Data.Date);

                // This loads the month highlight and the appointments of page 52, then turns on
                // that page's ad slots.
                await AtualizarDados();

                // This is fire-and-forget. The false argument passes inativar = false to
                // AtualizarDevice on startup, whereas logout passes true.
                AtualizarTokenDevice(false);

            }
            catch (Exception ex)
            {
                // Errors are only written to the console. In that case the pages built so far
                // remain, possibly without their appointments.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                await _dialogService.RemoverLoading();
            }
        }

        /// <summary>
        /// This is async void, and any failure is only logged.
        /// </summary>
        private async void AtualizarTokenDevice(bool inativar)
        {
            try
            {
                // inativar is passed on unchanged. Init sends false here, while logout calls
                // AtualizarDevice(true) on the dialog service directly rather than through this
                // method.
                await _dialogService.AtualizarDevice(inativar);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This handles a swipe. A move to a higher page index advances Data by 7 days, a move to a
        /// lower index goes back 7, and no move keeps it. The step is always one week, whatever the
        /// size of the jump. canExecutePositionSelected is false until the first call, so the first
        /// swipe only records the previous position and date and moves no date.
        /// </summary>
        private void executePositionSelected()
        {
            // The flag is cleared before the date is computed and set again only at the end. A
            // nested PositionSelected call raised while AlterarData notifies would therefore skip
            // the date step and only record state.
            if (canExecutePositionSelected)
            {
                canExecutePositionSelected = false;

                // For example, with posicaoAnterior 52 and Posicao 53, Data moves from 2024-06-15
                // to 2024-06-22.
                DateTime novaData = Data.AddDays(Posicao == posicaoAnterior ? 0 : Posicao > posicaoAnterior ? 7 : -7);

                // For a zero step novaData equals Data, which normally matches dataAnterior, so
                // AlterarData is skipped and no notification is raised.
                if (dataAnterior.Date != novaData.Date)
                {
                    // This writes Data only. It does not call AtualizarCarouselViewPorData, so
                    // placing Posicao and loading the page depend on some other trigger.
                    AlterarData(novaData);
                }
            }

            // The previous position and date are recorded even when the date does not change, so
            // the next swipe is compared against the page now shown.
            posicaoAnterior = Posicao;
            dataAnterior = Data;

            canExecutePositionSelected = true;
        }

        /// <summary>
        /// This runs when the date picker changes Data. Once the page has been updated, the
        /// position and date are saved so the following swipe does not read the jump as a one-week
        /// step.
        /// </summary>
        private async Task executeDataSelectedChanged()
        {
            await AtualizarCarouselViewPorData(Data);

            posicaoAnterior = Posicao;
            dataAnterior = Data;
        }

        private async void executeComprar(object obj)
        {
            // The purchase flow is handled entirely by the dialog service. Unlike most command
            // handlers in this class, no try/catch surrounds the call.
            await _dialogService.Comprar();
        }

        /// <summary>
        /// This moves the carousel to data. It selects or rebuilds the page, extends the window at
        /// its end, highlights the month, loads the page if it is not marked Atualizado, and only
        /// then writes Data, the title and the ad flags. Any exception becomes a toast, and the
        /// steps that already ran stay in effect.
        /// </summary>
        private async Task AtualizarCarouselViewPorData(DateTime data)
        {
            try
            {
                // Only a date outside [datainicial, datamax] rebuilds the whole 97-week window
                // around the new Data. Any date inside only moves Posicao. PosicaoData returns 0
                // when no page holds the date, so a date that sits in range but on no page lands
                // on the first page.
                if (data < datainicial || data > datamax)
                {
                    // The rebuild is centred on the Data property rather than the data argument.
                    // The only caller passes Data, so both are the same date and Posicao lands on
                    // page 52 again.
                    List<Carousel> carouselView = GerarCarouselView(Data);
                    this.CarouselView = new ObservableCollection<Carousel>(carouselView);

                    Posicao = PosicaoData(Data.Date);
                }
                else
                {
                    // Inside the window the pages are not regenerated, so appointments already
                    // drawn on them stay until their Atualizado flag is cleared.
                    Posicao = PosicaoData(data.Date);
                }

                // Reaching the last page appends one more page at the end, so the carousel can
                // still swipe forward.
                if (Posicao == CarouselView.Count - 1)
                {
                    // Appending moves datamax forward by 7 days, so the range test above accepts
                    // one more week on the next call without a rebuild.
                    AdicionarCarouselFinal(2);
                }

                await AtualizarDadosCarouselViewMes(data);

                // Appointments are read only for a page not yet marked Atualizado. Selecting a
                // cell clears that flag, which forces a reload the next time the page is shown.
                if (!CarouselView[Posicao].Atualizado)
                {
                    await AtualizarDadosCarouselView(CarouselView[Posicao]);
                }

                // Data is set again only after the page is placed and loaded. AlterarTitulo
                // renders the year, and the month strip was highlighted earlier from the data
                // argument.
                AlterarData(data);
                AlterarTitulo(data);

                // Only pages that have already loaded hide their ad slots; the current page then
                // shows both of its slots.
                RemoverAnuncios();
                MostrarAnuncioCarouselAtual();

            }
            catch (Exception ex)
            {
                // The exception text is toasted as it is. There is no retry, and Posicao keeps
                // whatever value it had reached before the failure.
                await _dialogService.MostrarToast(ex.Message);
            }
        }


        /// <summary>
        /// This is the startup load: month highlight, the current page's appointments, removal of
        /// the loading overlay, then the ad slots. Init's finally calls RemoverLoading a second
        /// time afterwards.
        /// </summary>
        private async Task AtualizarDados()
        {
            await AtualizarDadosCarouselViewMes(Data);
            await AtualizarDadosCarouselView(CarouselView[Posicao]);
            await _dialogService.RemoverLoading();

            MostrarAnuncioCarouselAtual();
        }

        /// <summary>
        /// This is the only place in this class that sets the ad flags to true, and it always
        /// targets the page at Posicao.
        /// </summary>
        private void MostrarAnuncioCarouselAtual()
        {
            CarouselView[Posicao].IsVisibleAnuncioHeader = true;
            CarouselView[Posicao].IsVisibleAnuncioFooter = true;
        }

        /// <summary>
        /// Only pages with Atualizado set are visited, so pages that were never loaded or that a
        /// tap marked for reload keep their ad flags unchanged.
        /// </summary>
        private void RemoverAnuncios()
        {
            foreach (var item in CarouselView.Where(a => a.Atualizado))
            {
                item.IsVisibleAnuncioHeader = false;
                item.IsVisibleAnuncioFooter = false;
            }
        }

        private void executeMostrarData()
        {
            MostrarDataCommandAction.Invoke();
        }

        /// <summary>
        /// Logout proceeds only after the user confirms. When there is a user or device code, local
        /// appointments are pushed first and then deleted. When Codigo is 0, meaning only a device
        /// is registered, each appointment is sent marked EXCLUIDO so the server copy is removed as
        /// well.
        /// </summary>
        private async void executeSair()
        {
            try
            {
                // Nothing below runs unless the alert returns true, so a declined logout leaves
                // the stored user, the appointments and the loading state untouched.
                bool sair = await _dialogService.DisplayAlert(TradutorModel.Current.Sair, TradutorModel.Current.DesejaRealmenteSair, TradutorModel.Current.Sim, TradutorModel.Current.Nao);

                if (sair)
                {
                    await _dialogService.MostrarLoading();

                    // Either a user code or a device code is enough to sync. When both are 0, the
                    // local appointments are kept and only the stored user is removed.
                    if (_configuracaoBase.UsuarioModel.Codigo > 0 || _configuracaoBase.UsuarioModel.CodigoDevice > 0)
                    {
                        bool removerAgendamentos = _configuracaoBase.UsuarioModel.Codigo == 0;
                        await EnviarDadosParaServidor(removerAgendamentos);

                        // The local table is cleared only after the upload has been awaited. Doing
                        // it the other way round would send nothing to the server.
                        _agendamentoRepository.DeleteAll();

                        // Device registration is marked inactive only on this path, after the
                        // local appointments have been deleted.
                        await _dialogService.AtualizarDevice(true);
                    }

                    // Stored user data is removed whether or not the sync ran. Navigation then
                    // goes back to the root and opens login as the main page.
                    _configuracaoBase.RemoverAllUsuario();

                    await _navigationService.PopToRootAsync();
                    _navigationService.PushMain<LoginViewModel>();
                    await _dialogService.RemoverLoading();
                }

            }
            catch (Exception ex)
            {
                // On any failure the message is toasted and the overlay removed. Steps that
                // already finished, such as the upload or DeleteAll, are not rolled back, and the
                // user stays on this screen.
                await _dialogService.MostrarToast(ex.Message);
                await _dialogService.RemoverLoading();
            }
        }

        private void executeAvalieNos()
        {
            try
            {
                // Device.OpenUri passes the address to the platform's default handler. This method
                // is synchronous, so the toast in the catch is started but not awaited.
                Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=YOUR_APP_ID"));//Abrir site
            }
            catch (Exception ex)
            {
                _dialogService.MostrarToast(ex.Message);
            }
        }

        private async void executeEventos()
        {
            try
            {
                // The repository is asked for today's appointments, and that list is handed to the
                // appointment page together with today's date and no single appointment; any
                // failure is only logged.
                List<Agendamento> agendamento = _agendamentoRepository.GetListDiaAgendamentos(DateTime.Now);
                await PushAgendamento(DateTime.Now, null, agendamento);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The upload is queued on the main thread and is not awaited. The local reload, the toast
        /// and the interstitial ad below run without waiting for the server; a failure in the
        /// queued upload is shown in its own toast.
        /// </summary>
        private async void executeSincronizarDados()
        {
            try
            {
                // Without a user or device code nothing is queued for upload, and the method goes
                // straight to the local reload below.
                if (_configuracaoBase.UsuarioModel.Codigo > 0 ||_configuracaoBase.UsuarioModel.CodigoDevice > 0)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await EnviarDadosParaServidor(false);
                        }
                        catch (Exception ex)
                        {
                            await _dialogService.MostrarToast(ex.Message);
                        }
                    });
                }

                // Before reloading, this clears the cell that was last selected, unless the flag
                // set by AtualizarDados skips it once.
                Limpar(DiaUltimoLista);
                // The reload replaces the page's lstAgenda, so the cell just cleared and any
                // temporary "+" marker vanish in any case, and Atualizado is set again on success.
                await AtualizarDadosCarouselView(CarouselView[Posicao]);
                await _dialogService.MostrarToast(TradutorModel.Current.Sincronizacao);

                // The interstitial ad is requested only after the sync toast has been awaited.
                await _dialogService.MostrarAnuncioIntential();
            }
            catch (Exception ex)
            {
                await _dialogService.MostrarToast(ex.Message);
            }
        }

        /// <summary>
        /// Only appointments with a user or device code are sent. The enum is copied into the
        /// Repeticoes string as its integer value for the request. When removerAgendamentos is
        /// true, each appointment is marked EXCLUIDO and the reply is ignored.
        /// </summary>
        private async Task EnviarDadosParaServidor(bool removerAgendamentos)
        {

            // GetListAll returns every stored appointment, including those with neither a user nor
            // a device code; the filter below drops those, and they are never sent.
            List<Agendamento> agendamentos = _agendamentoRepository.GetListAll();

            List<Agendamento> agendamentosAux = agendamentos.Where(a => a.CodigoUsuario > 0 || a.CodigoDevice > 0).ToList();

            if (agendamentosAux != null && agendamentosAux.Count > 0)
            {
                foreach (var item in agendamentosAux)
                {
                    // For example, an enum value whose integer is 2 is sent as the string "2".
                    item.Repeticoes = ((int)item.RepeticoesEnum).ToString();

                    if (removerAgendamentos)
                    {
                        // The status is changed only on these in-memory objects. They are not
                        // written back to the repository here, and the logout path deletes all
                        // local rows right after the upload.
                        item.Situacao = "EXCLUIDO";
                    }
                }

                // The batch call returns the server's records. When listAux is null, no local
                // codes are updated.
                List<Agendamento> listAux = await _agendamentoService.InsertLote(agendamentosAux);

                if (listAux != null && !removerAgendamentos)
                {
                    // Only rows that never got a server Codigo (0) are matched, by local Id,
                    // against the reply. Each matched row is stored with its new code so it is not
                    // inserted again on the next sync. Rows that are not matched stay at 0.
                    foreach (var item in agendamentosAux.Where(a => a.Codigo == 0))
                    {
                        // FirstOrDefault returns null when the reply has no record with this local
                        // Id, and the update is then skipped for that row.
                        Agendamento age = listAux.Where(a => a.Id == item.Id).FirstOrDefault();

                        if (age != null)
                        {
                            item.Codigo = age.Codigo;
                            // Update stores the new Codigo together with the Repeticoes string set
                            // earlier in this method.
                            _agendamentoRepository.Update(item);
                        }
                    }
                }

            }
        }

        private async Task executeAgendaAdd()
        {
            try
            {
                // The form opens at the current date and time with no appointment. Unlike the grid
                // taps, the start keeps its minutes and seconds.
                await PushAgendamentoADD(DateTime.Now, null);
            }
            catch (Exception ex)
            {
                await _dialogService.MostrarToast(ex.Message);
            }
        }


        /// <summary>
        /// This handles a tap on a Saturday cell (Dia7) at hour row Id; the Sex through Dom methods
        /// below repeat it for Dia6 through Dia1. A cell that is white, shows today's tint, or is
        /// already selected counts as free. The first tap selects it and clears the previous
        /// selection. A second tap opens the add form at that day and hour. Any other colour comes
        /// from an appointment's Fundo, so the tap opens the appointment list for that hour
        /// instead.
        /// </summary>
        private async Task executeSab(int Id)
        {
            try
            {
                // The colour tests are exact string comparisons, so a free cell must hold exactly
                // one of these three strings. An Id outside 0 to 23 throws
                // ArgumentOutOfRangeException, which the catch below only logs.
                if (CarouselView[Posicao].lstAgenda[Id].BackGroundColorSab == _backGroundColorWhite ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorSab == corDefundodaListaDoDiaAtual ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorSab == _corDoDiaSelecionado)
                {
                    // Sab is the selection flag of the Saturday column in this row. The else-if
                    // below tests the opposite value, so exactly one of the two branches runs for
                    // a free cell.
                    if (!CarouselView[Posicao].lstAgenda[Id].Sab)
                    {
                        CarouselView[Posicao].lstAgenda[Id].Sab = true;
                        CarouselView[Posicao].lstAgenda[Id].BackGroundColorSab = _corDoDiaSelecionado;
                        // The "+" tells the user that a second tap on this cell creates an
                        // appointment.
                        CarouselView[Posicao].lstAgenda[Id].TitleSab = _simboloMais;
                        // Writing the item back to its own index raises a collection Replace,
                        // which makes the list redraw the row.
                        CarouselView[Posicao].lstAgenda[Id] = CarouselView[Posicao].lstAgenda[Id];
                        // Clearing Atualizado forces this page to reload from the repository the
                        // next time AtualizarCarouselViewPorData shows it, which drops the
                        // temporary "+" marker.
                        CarouselView[Posicao].Atualizado = false;

                        // Limpar has to run while IdUltimaLista and DiaUltimoLista still point at
                        // the previous cell; only afterwards are they moved to this one.
                        Limpar(DiaUltimoLista);
                        IdUltimaLista = Id;
                        DiaUltimoLista = NomeDia.Sab;
                    }
                    else if (CarouselView[Posicao].lstAgenda[Id].Sab)
                    {
                        // Ids equal list indexes, so mainINF is the same row object as
                        // lstAgenda[Id]; its label supplies the hour.
                        var mainINF = CarouselView[Posicao].lstAgenda.FirstOrDefault(c => c.Id == Id);

                        // The hour is read from the first two characters of the row label. For
                        // example, the label "09:00" gives 9, so the form opens at Dia7 09:00:00.
                        DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia7.Year, CarouselView[Posicao].Dia7.Month,
                                                                    CarouselView[Posicao].Dia7.Day,
                                                                    Convert.ToInt32(mainINF.Hora.Substring(0, 2)), 0, 0);
                        await PushAgendamentoADD(diaAgendamento, null);
                        // The cell is deselected only after the pushed page has been awaited.
                        CarouselView[Posicao].lstAgenda[Id].Sab = false;
                    }
                }
                else
                {
                    // Row labels are always "HH:00", so Substring(0, 2) is the hour from 0 to 23.
                    int hora = Convert.ToInt32(CarouselView[Posicao].lstAgenda[Id].Hora.Substring(0, 2));
                    // A filled cell opens the appointment page for that day and hour, with null
                    // for both the appointment and the list, whereas executeEventos passes today's
                    // list.
                    DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia7.Date.Year,
                                                                    CarouselView[Posicao].Dia7.Date.Month,
                                                                    CarouselView[Posicao].Dia7.Date.Day,
                                                                    hora, 0, 0);
                    await PushAgendamento(diaAgendamento, null, null);
                }
            }
            catch (Exception ex)
            {
                // Failures, such as a row label that does not begin with two digits and so makes
                // Convert.ToInt32 throw FormatException, are written to the console only.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This has the same rules as executeSab, for Friday (Dia6).
        /// </summary>
        private async Task executeSex(int Id)
        {
            try
            {
                // The three tests read BackGroundColorSex, the Friday column, which
                // PreencherBoxData* methods fill with an appointment's Fundo.
                if (CarouselView[Posicao].lstAgenda[Id].BackGroundColorSex == _backGroundColorWhite ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorSex == corDefundodaListaDoDiaAtual ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorSex == _corDoDiaSelecionado)
                {
                    if (!CarouselView[Posicao].lstAgenda[Id].Sex)
                    {
                        CarouselView[Posicao].lstAgenda[Id].Sex = true;
                        CarouselView[Posicao].lstAgenda[Id].BackGroundColorSex = _corDoDiaSelecionado;
                        CarouselView[Posicao].lstAgenda[Id].TitleSex = _simboloMais;
                        CarouselView[Posicao].lstAgenda[Id] = CarouselView[Posicao].lstAgenda[Id];
                        CarouselView[Posicao].Atualizado = false;

                        Limpar(DiaUltimoLista);
                        IdUltimaLista = Id;
                        // Recording Sex lets the next selection's Limpar reset BackGroundColorSex,
                        // the Sex flag and TitleSex of this row.
                        DiaUltimoLista = NomeDia.Sex;
                    }
                    else if (CarouselView[Posicao].lstAgenda[Id].Sex)
                    {
                        var mainINF = CarouselView[Posicao].lstAgenda.FirstOrDefault(c => c.Id == Id);

                        // Dia6 is the Friday of the current page, the sixth day counted from
                        // Sunday in PreencheCarousel.
                        DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia6.Year, CarouselView[Posicao].Dia6.Month,
                                                                    CarouselView[Posicao].Dia6.Day,
                                                                    Convert.ToInt32(mainINF.Hora.Substring(0, 2)), 0, 0);
                        await PushAgendamentoADD(diaAgendamento, null);
                        CarouselView[Posicao].lstAgenda[Id].Sex = false;
                    }
                }
                else
                {
                    // The hour comes from the row label, so the appointment page opens at the full
                    // hour even when the stored appointment starts at, for example, 14:30.
                    int hora = Convert.ToInt32(CarouselView[Posicao].lstAgenda[Id].Hora.Substring(0, 2));
                    DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia6.Date.Year,
                                                                    CarouselView[Posicao].Dia6.Date.Month,
                                                                    CarouselView[Posicao].Dia6.Date.Day,
                                                                    hora, 0, 0);
                    await PushAgendamento(diaAgendamento, null, null);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This has the same rules as executeSab, for Thursday (Dia5).
        /// </summary>
        private async Task executeQui(int Id)
        {
            try
            {
                if (CarouselView[Posicao].lstAgenda[Id].BackGroundColorQui == _backGroundColorWhite ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorQui == corDefundodaListaDoDiaAtual ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorQui == _corDoDiaSelecionado)
                {
                    // Qui is the Thursday selection flag. The handler mirrors executeSab but reads
                    // and writes only the Qui fields of the row.
                    if (!CarouselView[Posicao].lstAgenda[Id].Qui)
                    {
                        CarouselView[Posicao].lstAgenda[Id].Qui = true;
                        CarouselView[Posicao].lstAgenda[Id].BackGroundColorQui = _corDoDiaSelecionado;
                        CarouselView[Posicao].lstAgenda[Id].TitleQui = _simboloMais;
                        CarouselView[Posicao].lstAgenda[Id] = CarouselView[Posicao].lstAgenda[Id];
                        CarouselView[Posicao].Atualizado = false;

                        Limpar(DiaUltimoLista);
                        IdUltimaLista = Id;
                        // Limpar compares this string with NomeDia.Qui, so it resets the Thursday
                        // column of IdUltimaLista on the next selection.
                        DiaUltimoLista = NomeDia.Qui;
                    }
                    else if (CarouselView[Posicao].lstAgenda[Id].Qui)
                    {
                        var mainINF = CarouselView[Posicao].lstAgenda.FirstOrDefault(c => c.Id == Id);

                        // Dia5 is the Thursday of the current page, so for a page running from
                        // 2024-06-09 to 2024-06-15 and the label "10:00", the form opens at
                        // 2024-06-13 10:00.
                        DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia5.Year, CarouselView[Posicao].Dia5.Month,
                                                                    CarouselView[Posicao].Dia5.Day,
                                                                    Convert.ToInt32(mainINF.Hora.Substring(0, 2)), 0, 0);
                        await PushAgendamentoADD(diaAgendamento, null);
                        CarouselView[Posicao].lstAgenda[Id].Qui = false;
                    }
                }
                else
                {
                    // Row labels run from "00:00" to "23:00", so this hour is always a valid
                    // argument for the DateTime constructor below.
                    int hora = Convert.ToInt32(CarouselView[Posicao].lstAgenda[Id].Hora.Substring(0, 2));
                    DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia5.Date.Year,
                                                                    CarouselView[Posicao].Dia5.Date.Month,
                                                                    CarouselView[Posicao].Dia5.Date.Day,
                                                                    hora, 0, 0);
                    await PushAgendamento(diaAgendamento, null, null);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This has the same rules as executeSab, for Wednesday (Dia4).
        /// </summary>
        private async Task executeQua(int Id)
        {
            try
            {
                // Wednesday uses BackGroundColorQua. A cell that shows an appointment's Fundo goes
                // to the else branch and opens the appointment page instead of selecting the cell.
                if (CarouselView[Posicao].lstAgenda[Id].BackGroundColorQua == _backGroundColorWhite ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorQua == corDefundodaListaDoDiaAtual ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorQua == _corDoDiaSelecionado)
                {
                    if (!CarouselView[Posicao].lstAgenda[Id].Qua)
                    {
                        CarouselView[Posicao].lstAgenda[Id].Qua = true;
                        CarouselView[Posicao].lstAgenda[Id].BackGroundColorQua = _corDoDiaSelecionado;
                        CarouselView[Posicao].lstAgenda[Id].TitleQua = _simboloMais;
                        CarouselView[Posicao].lstAgenda[Id] = CarouselView[Posicao].lstAgenda[Id];
                        CarouselView[Posicao].Atualizado = false;

                        Limpar(DiaUltimoLista);
                        IdUltimaLista = Id;
                        // Wednesday is stored as NomeDia.Qua, which Limpar and
                        // PreencherCorDoDiaList compare as plain strings.
                        DiaUltimoLista = NomeDia.Qua;
                    }
                    else if (CarouselView[Posicao].lstAgenda[Id].Qua)
                    {
                        var mainINF = CarouselView[Posicao].lstAgenda.FirstOrDefault(c => c.Id == Id);

                        // Dia4 is the page's Wednesday; the time uses whole hours with zero
                        // minutes and seconds.
                        DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia4.Year, CarouselView[Posicao].Dia4.Month,
                                                                    CarouselView[Posicao].Dia4.Day,
                                                                    Convert.ToInt32(mainINF.Hora.Substring(0, 2)), 0, 0);
                        await PushAgendamentoADD(diaAgendamento, null);
                        CarouselView[Posicao].lstAgenda[Id].Qua = false;
                    }
                }
                else
                {
                    int hora = Convert.ToInt32(CarouselView[Posicao].lstAgenda[Id].Hora.Substring(0, 2));
                    // Using .Date before taking the parts gives the same year, month and day as
                    // Dia4, because the time component does not affect them.
                    DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia4.Date.Year,
                                                                    CarouselView[Posicao].Dia4.Date.Month,
                                                                    CarouselView[Posicao].Dia4.Date.Day,
                                                                    hora, 0, 0);
                    await PushAgendamento(diaAgendamento, null, null);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This has the same rules as executeSab, for Tuesday (Dia3).
        /// </summary>
        private async Task executeTer(int Id)
        {
            try
            {
                // Tuesday reads BackGroundColorTer. Today's tint counts as free here only when
                // today is a Tuesday on the page holding today.
                if (CarouselView[Posicao].lstAgenda[Id].BackGroundColorTer == _backGroundColorWhite ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorTer == corDefundodaListaDoDiaAtual ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorTer == _corDoDiaSelecionado)
                {
                    if (!CarouselView[Posicao].lstAgenda[Id].Ter)
                    {
                        CarouselView[Posicao].lstAgenda[Id].Ter = true;
                        CarouselView[Posicao].lstAgenda[Id].BackGroundColorTer = _corDoDiaSelecionado;
                        CarouselView[Posicao].lstAgenda[Id].TitleTer = _simboloMais;
                        CarouselView[Posicao].lstAgenda[Id] = CarouselView[Posicao].lstAgenda[Id];
                        CarouselView[Posicao].Atualizado = false;

                        Limpar(DiaUltimoLista);
                        IdUltimaLista = Id;
                        // Limpar for the previous cell runs before this assignment, so the
                        // previous column is reset, not the Tuesday column just selected.
                        DiaUltimoLista = NomeDia.Ter;
                    }
                    else if (CarouselView[Posicao].lstAgenda[Id].Ter)
                    {
                        var mainINF = CarouselView[Posicao].lstAgenda.FirstOrDefault(c => c.Id == Id);

                        // Dia3 is the page's Tuesday, two days after Dia1.
                        DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia3.Year, CarouselView[Posicao].Dia3.Month,
                                                                    CarouselView[Posicao].Dia3.Day,
                                                                    Convert.ToInt32(mainINF.Hora.Substring(0, 2)), 0, 0);
                        await PushAgendamentoADD(diaAgendamento, null);
                        CarouselView[Posicao].lstAgenda[Id].Ter = false;
                    }
                }
                else
                {
                    int hora = Convert.ToInt32(CarouselView[Posicao].lstAgenda[Id].Hora.Substring(0, 2));
                    // The appointment page gets only this day and hour; it receives no list of
                    // appointments from the grid.
                    DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia3.Date.Year,
                                                                    CarouselView[Posicao].Dia3.Date.Month,
                                                                    CarouselView[Posicao].Dia3.Date.Day,
                                                                    hora, 0, 0);
                    await PushAgendamento(diaAgendamento, null, null);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This has the same rules as executeSab, for Monday (Dia2).
        /// </summary>
        private async Task executeSeg(int Id)
        {
            try
            {
                // Monday reads BackGroundColorSeg. Seg, TitleSeg and BackGroundColorSeg form the
                // state of this column, the same three-field pattern as the other weekdays.
                if (CarouselView[Posicao].lstAgenda[Id].BackGroundColorSeg == _backGroundColorWhite ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorSeg == corDefundodaListaDoDiaAtual ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorSeg == _corDoDiaSelecionado)
                {
                    if (!CarouselView[Posicao].lstAgenda[Id].Seg)
                    {
                        CarouselView[Posicao].lstAgenda[Id].Seg = true;
                        CarouselView[Posicao].lstAgenda[Id].BackGroundColorSeg = _corDoDiaSelecionado;
                        CarouselView[Posicao].lstAgenda[Id].TitleSeg = _simboloMais;
                        CarouselView[Posicao].lstAgenda[Id] = CarouselView[Posicao].lstAgenda[Id];
                        CarouselView[Posicao].Atualizado = false;

                        Limpar(DiaUltimoLista);
                        IdUltimaLista = Id;
                        // NomeDia.Seg is the key that Limpar uses to reset Monday's colour, flag
                        // and title.
                        DiaUltimoLista = NomeDia.Seg;
                    }
                    else if (CarouselView[Posicao].lstAgenda[Id].Seg)
                    {
                        var mainINF = CarouselView[Posicao].lstAgenda.FirstOrDefault(c => c.Id == Id);

                        // Dia2 is the page's Monday, one day after the Sunday Dia1.
                        DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia2.Year, CarouselView[Posicao].Dia2.Month,
                                                                    CarouselView[Posicao].Dia2.Day,
                                                                    Convert.ToInt32(mainINF.Hora.Substring(0, 2)), 0, 0);
                        await PushAgendamentoADD(diaAgendamento, null);
                        CarouselView[Posicao].lstAgenda[Id].Seg = false;
                    }
                }
                else
                {
                    // The same "HH:00" label format lets this line read the hour without parsing
                    // minutes.
                    int hora = Convert.ToInt32(CarouselView[Posicao].lstAgenda[Id].Hora.Substring(0, 2));
                    DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia2.Date.Year,
                                                                    CarouselView[Posicao].Dia2.Date.Month,
                                                                    CarouselView[Posicao].Dia2.Date.Day,
                                                                    hora, 0, 0);
                    await PushAgendamento(diaAgendamento, null, null);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This has the same rules as executeSab, for Sunday (Dia1).
        /// </summary>
        private async Task executeDom(int Id)
        {
            try
            {
                // Sunday is the first column, Dia1, and reads BackGroundColorDom; otherwise the
                // rules match the other weekday handlers.
                if (CarouselView[Posicao].lstAgenda[Id].BackGroundColorDom == _backGroundColorWhite ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorDom == corDefundodaListaDoDiaAtual ||
                    CarouselView[Posicao].lstAgenda[Id].BackGroundColorDom == _corDoDiaSelecionado)
                {
                    if (!CarouselView[Posicao].lstAgenda[Id].Dom)
                    {
                        CarouselView[Posicao].lstAgenda[Id].Dom = true;
                        CarouselView[Posicao].lstAgenda[Id].BackGroundColorDom = _corDoDiaSelecionado;
                        CarouselView[Posicao].lstAgenda[Id].TitleDom = _simboloMais;
                        CarouselView[Posicao].lstAgenda[Id] = CarouselView[Posicao].lstAgenda[Id];
                        CarouselView[Posicao].Atualizado = false;

                        Limpar(DiaUltimoLista);
                        IdUltimaLista = Id;
                        // DiaUltimoLista becomes NomeDia.Dom, so a later selection resets
                        // BackGroundColorDom, Dom and TitleDom of this row.
                        DiaUltimoLista = NomeDia.Dom;
                    }
                    else if (CarouselView[Posicao].lstAgenda[Id].Dom)
                    {
                        var mainINF = CarouselView[Posicao].lstAgenda.FirstOrDefault(c => c.Id == Id);

                        // Dia1 is the Sunday that starts the page's week as set by
                        // PreencheCarousel.
                        DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia1.Year, CarouselView[Posicao].Dia1.Month,
                                                                    CarouselView[Posicao].Dia1.Day,
                                                                    Convert.ToInt32(mainINF.Hora.Substring(0, 2)), 0, 0);
                        await PushAgendamentoADD(diaAgendamento, null);
                        CarouselView[Posicao].lstAgenda[Id].Dom = false;
                    }
                }
                else
                {
                    // For a filled Sunday cell in row "08:00", the appointment page opens at that
                    // Sunday at 08:00:00.
                    int hora = Convert.ToInt32(CarouselView[Posicao].lstAgenda[Id].Hora.Substring(0, 2));
                    DateTime diaAgendamento = new System.DateTime(CarouselView[Posicao].Dia1.Date.Year,
                                                                    CarouselView[Posicao].Dia1.Date.Month,
                                                                    CarouselView[Posicao].Dia1.Date.Day,
                                                                    hora, 0, 0);
                    await PushAgendamento(diaAgendamento, null, null);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The add page receives the same service and repository instances used here, the start
        /// date and an optional appointment, passed in this order.
        /// </summary>
        private async Task PushAgendamentoADD(DateTime data, Agendamento agendamento)
        {
            await _navigationService.PushAsync<AgendaAddViewModel>(_navigationService, _dialogService, _agendamentoService, _agendamentoRepository, data, agendamento);
        }

        /// <summary>
        /// This works like PushAgendamentoADD but pushes the appointment page with an extra list
        /// argument, which is null from grid taps and today's appointments from executeEventos.
        /// </summary>
        private async Task PushAgendamento(DateTime data, Agendamento agendamento, List<Agendamento> lstAux)
        {
            await _navigationService.PushAsync<AgendamentoViewModel>(_navigationService, _dialogService, _agendamentoService, _agendamentoRepository, data, agendamento, lstAux);
        }

        /// <summary>
        /// This is the single place where this class writes Data. The constructor, swipes, month
        /// tiles and AtualizarCarouselViewPorData all go through it.
        /// </summary>
        private void AlterarData(DateTime data)
        {
            Data = data;
        }


        /// <summary>
        /// The title shows only the four-digit year. Upper-casing its first character has no effect
        /// on digits.
        /// </summary>
        private void AlterarTitulo(DateTime data)
        {
            string novoTitulo = data.ToString("yyyy");

            Titulo = novoTitulo.Substring(0, 1).ToUpper() + novoTitulo.Substring(1);
        }


        /// <summary>
        /// This builds three rows of four months covering the calendar year of data, which is
        /// expected to be the 1st of a month. Each branch offsets from the current month back to
        /// January. For example, data 2024-05-01 ("mai") gives Jan through Apr, May through Aug,
        /// and Sep through Dec 2024. The branches compare against Portuguese abbreviations from
        /// GetNomeMes. A name that matches none of them leaves all twelve months at
        /// DateTime.MinValue.
        /// </summary>
        private List<CarouseMes> GerarCarouselViewMes(DateTime data)
        {
            // The abbreviation comes from the fixed Portuguese culture. Lower-casing makes a
            // capitalised form still match the lower-case NomeMes constants.
            string mes = GetNomeMes(data);
            mes = mes.ToLower();

            // These three objects become rows 0, 1 and 2 of the strip, matching the PosicaoMes
            // values set when a month is highlighted.
            CarouseMes carouselmes = new CarouseMes();
            CarouseMes carouselmes2 = new CarouseMes();
            CarouseMes carouselmes3 = new CarouseMes();

            if (mes == NomeMes.jan)
            {
                // For January every offset is non-negative, from 0 to 11. Each later branch shifts
                // all offsets down by one, so Mes1 of the first row is always January of data's
                // year.
                carouselmes.Mes1 = data.AddMonths(0);
                carouselmes.Mes2 = data.AddMonths(1);
                carouselmes.Mes3 = data.AddMonths(2);
                carouselmes.Mes4 = data.AddMonths(3);

                carouselmes2.Mes1 = data.AddMonths(4);
                carouselmes2.Mes2 = data.AddMonths(5);
                carouselmes2.Mes3 = data.AddMonths(6);
                carouselmes2.Mes4 = data.AddMonths(7);

                carouselmes3.Mes1 = data.AddMonths(8);
                carouselmes3.Mes2 = data.AddMonths(9);
                carouselmes3.Mes3 = data.AddMonths(10);
                carouselmes3.Mes4 = data.AddMonths(11);
            }
            else if (mes == NomeMes.fev)
            {
                // February starts one month back, so the first row reads January, February, March
                // and April, with the current month at Mes2.
                carouselmes.Mes1 = data.AddMonths(-1);
                carouselmes.Mes2 = data.AddMonths(0);
                carouselmes.Mes3 = data.AddMonths(1);
                carouselmes.Mes4 = data.AddMonths(2);

                carouselmes2.Mes1 = data.AddMonths(3);
                carouselmes2.Mes2 = data.AddMonths(4);
                carouselmes2.Mes3 = data.AddMonths(5);
                carouselmes2.Mes4 = data.AddMonths(6);

                carouselmes3.Mes1 = data.AddMonths(7);
                carouselmes3.Mes2 = data.AddMonths(8);
                carouselmes3.Mes3 = data.AddMonths(9);
                carouselmes3.Mes4 = data.AddMonths(10);
            }

            else if (mes == NomeMes.mar)
            {
                carouselmes.Mes1 = data.AddMonths(-2);
                carouselmes.Mes2 = data.AddMonths(-1);
                carouselmes.Mes3 = data.AddMonths(0);
                carouselmes.Mes4 = data.AddMonths(1);

                carouselmes2.Mes1 = data.AddMonths(2);
                carouselmes2.Mes2 = data.AddMonths(3);
                carouselmes2.Mes3 = data.AddMonths(4);
                carouselmes2.Mes4 = data.AddMonths(5);

                carouselmes3.Mes1 = data.AddMonths(6);
                carouselmes3.Mes2 = data.AddMonths(7);
                carouselmes3.Mes3 = data.AddMonths(8);
                carouselmes3.Mes4 = data.AddMonths(9);
            }
            else if (mes == NomeMes.abr)
            {
                carouselmes.Mes1 = data.AddMonths(-3);
                carouselmes.Mes2 = data.AddMonths(-2);
                carouselmes.Mes3 = data.AddMonths(-1);
                carouselmes.Mes4 = data.AddMonths(0);

                carouselmes2.Mes1 = data.AddMonths(1);
                carouselmes2.Mes2 = data.AddMonths(2);
                carouselmes2.Mes3 = data.AddMonths(3);
                carouselmes2.Mes4 = data.AddMonths(4);

                carouselmes3.Mes1 = data.AddMonths(5);
                carouselmes3.Mes2 = data.AddMonths(6);
                carouselmes3.Mes3 = data.AddMonths(7);
                carouselmes3.Mes4 = data.AddMonths(8);
            }
            else if (mes == NomeMes.mai)
            {
                carouselmes.Mes1 = data.AddMonths(-4);
                carouselmes.Mes2 = data.AddMonths(-3);
                carouselmes.Mes3 = data.AddMonths(-2);
                carouselmes.Mes4 = data.AddMonths(-1);

                carouselmes2.Mes1 = data.AddMonths(0);
                carouselmes2.Mes2 = data.AddMonths(1);
                carouselmes2.Mes3 = data.AddMonths(2);
                carouselmes2.Mes4 = data.AddMonths(3);

                carouselmes3.Mes1 = data.AddMonths(4);
                carouselmes3.Mes2 = data.AddMonths(5);
                carouselmes3.Mes3 = data.AddMonths(6);
                carouselmes3.Mes4 = data.AddMonths(7);
            }
            else if (mes == NomeMes.jun)
            {
                carouselmes.Mes1 = data.AddMonths(-5);
                carouselmes.Mes2 = data.AddMonths(-4);
                carouselmes.Mes3 = data.AddMonths(-3);
                carouselmes.Mes4 = data.AddMonths(-2);

                carouselmes2.Mes1 = data.AddMonths(-1);
                carouselmes2.Mes2 = data.AddMonths(0);
                carouselmes2.Mes3 = data.AddMonths(1);
                carouselmes2.Mes4 = data.AddMonths(2);

                carouselmes3.Mes1 = data.AddMonths(3);
                carouselmes3.Mes2 = data.AddMonths(4);
                carouselmes3.Mes3 = data.AddMonths(5);
                carouselmes3.Mes4 = data.AddMonths(6);
            }
            else if (mes == NomeMes.jul)
            {
                carouselmes.Mes1 = data.AddMonths(-6);
                carouselmes.Mes2 = data.AddMonths(-5);
                carouselmes.Mes3 = data.AddMonths(-4);
                carouselmes.Mes4 = data.AddMonths(-3);

                carouselmes2.Mes1 = data.AddMonths(-2);
                carouselmes2.Mes2 = data.AddMonths(-1);
                carouselmes2.Mes3 = data.AddMonths(0);
                carouselmes2.Mes4 = data.AddMonths(1);

                carouselmes3.Mes1 = data.AddMonths(2);
                carouselmes3.Mes2 = data.AddMonths(3);
                carouselmes3.Mes3 = data.AddMonths(4);
                carouselmes3.Mes4 = data.AddMonths(5);
            }
            else if (mes == NomeMes.ago)
            {
                carouselmes.Mes1 = data.AddMonths(-7);
                carouselmes.Mes2 = data.AddMonths(-6);
                carouselmes.Mes3 = data.AddMonths(-5);
                carouselmes.Mes4 = data.AddMonths(-4);

                carouselmes2.Mes1 = data.AddMonths(-3);
                carouselmes2.Mes2 = data.AddMonths(-2);
                carouselmes2.Mes3 = data.AddMonths(-1);
                carouselmes2.Mes4 = data.AddMonths(0);

                carouselmes3.Mes1 = data.AddMonths(1);
                carouselmes3.Mes2 = data.AddMonths(2);
                carouselmes3.Mes3 = data.AddMonths(3);
                carouselmes3.Mes4 = data.AddMonths(4);
            }
            else if (mes == NomeMes.set)
            {
                carouselmes.Mes1 = data.AddMonths(-8);
                carouselmes.Mes2 = data.AddMonths(-7);
                carouselmes.Mes3 = data.AddMonths(-6);
                carouselmes.Mes4 = data.AddMonths(-5);

                carouselmes2.Mes1 = data.AddMonths(-4);
                carouselmes2.Mes2 = data.AddMonths(-3);
                carouselmes2.Mes3 = data.AddMonths(-2);
                carouselmes2.Mes4 = data.AddMonths(-1);

                carouselmes3.Mes1 = data.AddMonths(0);
                carouselmes3.Mes2 = data.AddMonths(1);
                carouselmes3.Mes3 = data.AddMonths(2);
                carouselmes3.Mes4 = data.AddMonths(3);
            }
            else if (mes == NomeMes.outu)
            {
                carouselmes.Mes1 = data.AddMonths(-9);
                carouselmes.Mes2 = data.AddMonths(-8);
                carouselmes.Mes3 = data.AddMonths(-7);
                carouselmes.Mes4 = data.AddMonths(-6);

                carouselmes2.Mes1 = data.AddMonths(-5);
                carouselmes2.Mes2 = data.AddMonths(-4);
                carouselmes2.Mes3 = data.AddMonths(-3);
                carouselmes2.Mes4 = data.AddMonths(-2);

                carouselmes3.Mes1 = data.AddMonths(-1);
                carouselmes3.Mes2 = data.AddMonths(0);
                carouselmes3.Mes3 = data.AddMonths(1);
                carouselmes3.Mes4 = data.AddMonths(2);
            }
            else if (mes == NomeMes.nov)
            {
                carouselmes.Mes1 = data.AddMonths(-10);
                carouselmes.Mes2 = data.AddMonths(-9);
                carouselmes.Mes3 = data.AddMonths(-8);
                carouselmes.Mes4 = data.AddMonths(-7);

                carouselmes2.Mes1 = data.AddMonths(-6);
                carouselmes2.Mes2 = data.AddMonths(-5);
                carouselmes2.Mes3 = data.AddMonths(-4);
                carouselmes2.Mes4 = data.AddMonths(-3);

                carouselmes3.Mes1 = data.AddMonths(-2);
                carouselmes3.Mes2 = data.AddMonths(-1);
                carouselmes3.Mes3 = data.AddMonths(0);
                carouselmes3.Mes4 = data.AddMonths(1);
            }
            else if (mes == NomeMes.dez)
            {
                // For December the offsets run from -11 to 0, so data itself sits at Mes4 of the
                // third row.
                carouselmes.Mes1 = data.AddMonths(-11);
                carouselmes.Mes2 = data.AddMonths(-10);
                carouselmes.Mes3 = data.AddMonths(-9);
                carouselmes.Mes4 = data.AddMonths(-8);

                carouselmes2.Mes1 = data.AddMonths(-7);
                carouselmes2.Mes2 = data.AddMonths(-6);
                carouselmes2.Mes3 = data.AddMonths(-5);
                carouselmes2.Mes4 = data.AddMonths(-4);

                carouselmes3.Mes1 = data.AddMonths(-3);
                carouselmes3.Mes2 = data.AddMonths(-2);
                carouselmes3.Mes3 = data.AddMonths(-1);
                carouselmes3.Mes4 = data.AddMonths(0);
            }

            // Each command closes over its own CarouseMes, so a tap only sets Data. The grid is
            // then refreshed by whatever reacts to the Data change.
            carouselmes.Mes1Command = new Command(() => AlterarData(carouselmes.Mes1));
            carouselmes.Mes2Command = new Command(() => AlterarData(carouselmes.Mes2));
            carouselmes.Mes3Command = new Command(() => AlterarData(carouselmes.Mes3));
            carouselmes.Mes4Command = new Command(() => AlterarData(carouselmes.Mes4));

            carouselmes2.Mes1Command = new Command(() => AlterarData(carouselmes2.Mes1));
            carouselmes2.Mes2Command = new Command(() => AlterarData(carouselmes2.Mes2));
            carouselmes2.Mes3Command = new Command(() => AlterarData(carouselmes2.Mes3));
            carouselmes2.Mes4Command = new Command(() => AlterarData(carouselmes2.Mes4));

            carouselmes3.Mes1Command = new Command(() => AlterarData(carouselmes3.Mes1));
            carouselmes3.Mes2Command = new Command(() => AlterarData(carouselmes3.Mes2));
            carouselmes3.Mes3Command = new Command(() => AlterarData(carouselmes3.Mes3));
            carouselmes3.Mes4Command = new Command(() => AlterarData(carouselmes3.Mes4));

            // The rows are returned from January onwards, which is the order the PosicaoMes values
            // assume.
            return new List<CarouseMes> { carouselmes, carouselmes2, carouselmes3 };

        }

        /// <summary>
        /// The "pt" culture is fixed so that the NomeMes comparisons keep working regardless of the
        /// app's language; the dot that ends the abbreviation on some runtimes is dropped.
        /// </summary>
        private static string GetNomeMes(DateTime data)
        {
            return data.ToString("MMM", new CultureInfo("pt")).TrimEnd('.');
        }

        /// <summary>
        /// Unlike month names, this uses the translator culture. PreencheCarousel compares the
        /// lower-cased result with the TradutorModel day labels, so the two have to agree, or no
        /// week gets filled in; the abbreviation's trailing dot, as in "dom.", is dropped.
        /// </summary>
        private static string GetNomeDiaSemana(DateTime data)
        {
            return data.ToString("ddd", TradutorModel.Current.Culture).TrimEnd('.');
        }

        private List<Carousel> GerarCarouselView(DateTime data)
        {
            // If an exception occurs, the pages built so far are still returned, so the list can
            // hold fewer than 97 pages.
            List<Carousel> carousels = new List<Carousel>();

            try
            {
                // The window starts 364 days (52 weeks) before the given date and spans 672 days
                // (96 weeks); with the loop step of 7 this yields 97 week pages. For example, if
                // data is 2024-06-15, datainicial is 2023-06-17 and datamax is 2025-04-19.
                int dia = -364;
                int incremento = 672;

                // 364 is a multiple of 7, so datainicial falls on the same weekday as data, and
                // the seed on page 52 is data itself.
                datainicial = data.AddDays(dia);
                datamax = datainicial.AddDays(incremento);

                _dia = 0;
                // The loop runs with i = 0, 7, ..., 672, so 97 pages are built. PreencheCarousel
                // widens each seed date to its whole Sunday-to-Saturday week. _dia is left at 672,
                // the offset of the last seed, which AdicionarCarouselFinal extends from.
                for (int i = 0; i <= incremento; i = i + 7)
                {
                    Carousel carousel = new Carousel();
                    // Each seed is one week after the previous one, so the pages are distinct
                    // Sunday-to-Saturday weeks in ascending order.
                    PreencheCarousel(carousel, datainicial.AddDays(i));
                    carousels.Add(carousel);

                    _dia = i;
                }

            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return carousels;

        }


        /// <summary>
        /// This runs on a worker thread and highlights the tile whose month equals dataAtual's
        /// month, ignoring the year, in each of the three rows. It then scrolls the strip to row 0
        /// for months 1 to 4, row 1 for 5 to 8, or row 2 for 9 to 12.
        /// </summary>
        private async Task AtualizarDadosCarouselViewMes(DateTime dataAtual)
        {
            await Task.Run(() =>
            {
                // The three rows hold twelve consecutive months, so only one tile in the whole
                // strip can match the month.
                foreach (var item in CarouselViewMes)
                {
                    // Defalt() resets every tile before one is highlighted, so the previous month
                    // loses its highlight.
                    item.Defalt();

                    // Only the month number is compared, so a tile from the startup year is still
                    // highlighted after Data has moved into another year.
                    if (item.Mes1.Date.Month == dataAtual.Month)
                    {
                        item.BackGroudMes1 = _backGroundColorWhite;
                        item.ColorMes1 = _corDoDia;
                        item.Margin1 = MargemSelecionado;
                    }
                    else if (item.Mes2.Date.Month == dataAtual.Month)
                    {
                        item.BackGroudMes2 = _backGroundColorWhite;
                        item.ColorMes2 = _corDoDia;
                        item.Margin2 = MargemSelecionado;
                    }
                    else if (item.Mes3.Date.Month == dataAtual.Month)
                    {
                        item.BackGroudMes3 = _backGroundColorWhite;
                        item.ColorMes3 = _corDoDia;
                        item.Margin3 = MargemSelecionado;
                    }
                    else if (item.Mes4.Date.Month == dataAtual.Month)
                    {
                        item.BackGroudMes4 = _backGroundColorWhite;
                        item.ColorMes4 = _corDoDia;
                        item.Margin4 = MargemSelecionado;
                    }

                }

                // A month number is always between 1 and 12, so one of the three branches always
                // sets PosicaoMes.
                int mes = dataAtual.Date.Month;
                if (mes <= 4)
                {
                    PosicaoMes = 0;
                }
                else if (mes <= 8)
                {
                    PosicaoMes = 1;
                }
                else if (mes <= 12)
                {
                    PosicaoMes = 2;
                }

            });
        }

        //ATENÇÃO - NÃO BLOQUEAR CARREGAMENTO PARA CASO O USUARIO QUERIA MEXER EM ALGO
        private async Task AtualizarDadosCarouselView(Carousel carousel)
        {

            // The work runs on a background task so the UI stays usable while the page loads.
            // Errors are only logged, and Atualizado stays false when loading fails.
            await Task.Run(async () =>
            {
                try
                {

                    // A fresh 24-row list replaces any earlier markers and selection. Today's
                    // column is then tinted before appointments are drawn over it.
                    carousel.lstAgenda = PreencherListaAgendaLimpa();
                    // DateTime.Now is passed, so only the page that holds today gets a tinted
                    // column, and the other pages get no tint.
                    PreencherCorDoDiaList(carousel, DateTime.Now);

                    // Every appointment is tested against every hour row, which is 24 × N checks
                    // for each page load.
                    List<Agendamento> agendamentos = _agendamentoRepository.GetList();

                    foreach (var agendaLista in carousel.lstAgenda)
                    {
                        #region Atualicao Agendamentos
                        foreach (var agenda in agendamentos)
                        {
                            // The layout hour comes from the label and the appointment hour from
                            // the whole hours of its TimeSpan, so minutes are ignored. For
                            // example, 09:45 is drawn in the 09:00 row.
                            int horaLayout = Convert.ToInt32(agendaLista.Hora.Substring(0, 2));
                            // The appointment's Hora is a TimeSpan, and Hours is its whole-hour
                            // part, from 0 to 23 for values below one day.
                            int horaAgendamento = agenda.Hora.Hours;

                            // Repeating appointments are shown only on days on or after their
                            // start date. When several appointments fall in the same cell, the one
                            // processed last wins.
                            if (agenda.RepeticoesEnum == RepetirEnum.RepetirD)
                            {
                                PreencherBoxDataCarouselRepetirDiariamente(carousel, agendaLista, agenda, horaLayout, horaAgendamento);
                            }
                            else if (agenda.RepeticoesEnum == RepetirEnum.RepetirS)
                            {
                                PreencherBoxDataCarouselRepetirSemana(carousel, agendaLista, agenda, horaLayout, horaAgendamento);
                            }
                            else if (agenda.RepeticoesEnum == RepetirEnum.RepetirM)
                            {
                                PreencherBoxDataCarouselRepetirMes(carousel, agendaLista, agenda, horaLayout, horaAgendamento);
                            }
                            else if (agenda.RepeticoesEnum == RepetirEnum.RepetirA)
                            {
                                PreencherBoxDataCarouselRepetirAno(carousel, agendaLista, agenda, horaLayout, horaAgendamento);
                            }
                            else
                            {
                                PreencherBoxDataCarouselIgualAgenda(carousel, agendaLista, agenda, horaLayout, horaAgendamento);
                            }

                        }
                        #endregion
                    }

                    // The flag is set only after every row has been processed, so an exception
                    // anywhere above leaves it false, and the page is reloaded the next time it is
                    // shown.
                    carousel.Atualizado = true;

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            });
        }

        /// <summary>
        /// Only the day that matches the appointment's exact date is filled, and the else-if stops
        /// at the first matching column.
        /// </summary>
        private void PreencherBoxDataCarouselIgualAgenda(Carousel carousel, MainINF listaAgenda, Agendamento agenda, int horaLayout, int horaAgendamento)
        {

            // Both sides use .Date, so the stored time of day has no effect on the column; the row
            // is decided by the hour comparison inside.
            if (carousel.Dia1.Date == agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleDom = agenda.Titulo;
                    listaAgenda.BackGroundColorDom = agenda.Fundo;
                }
            }
            else if (carousel.Dia2.Date == agenda.Data.Date)
            {

                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleSeg = agenda.Titulo;
                    listaAgenda.BackGroundColorSeg = agenda.Fundo;
                }
            }
            else if (carousel.Dia3.Date == agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleTer = agenda.Titulo;
                    listaAgenda.BackGroundColorTer = agenda.Fundo;
                }
            }
            else if (carousel.Dia4.Date == agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleQua = agenda.Titulo;
                    listaAgenda.BackGroundColorQua = agenda.Fundo;
                }
            }
            else if (carousel.Dia5.Date == agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleQui = agenda.Titulo;
                    listaAgenda.BackGroundColorQui = agenda.Fundo;
                }
            }
            else if (carousel.Dia6.Date == agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleSex = agenda.Titulo;
                    listaAgenda.BackGroundColorSex = agenda.Fundo;
                }
            }
            else if (carousel.Dia7.Date == agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleSab = agenda.Titulo;
                    listaAgenda.BackGroundColorSab = agenda.Fundo;
                }
            }
        }

        /// <summary>
        /// Daily repeats fill every column of the week whose date is on or after the start date.
        /// </summary>
        private void PreencherBoxDataCarouselRepetirDiariamente(Carousel carousel, MainINF listaAgenda, Agendamento agenda, int horaLayout, int horaAgendamento)
        {

            // These are independent ifs, so every qualifying column is written. For example, a
            // daily appointment starting on a Wednesday fills Wednesday to Saturday of its first
            // week and all seven columns of every later week.
            if (carousel.Dia1.Date >= agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleDom = agenda.Titulo;
                    listaAgenda.BackGroundColorDom = agenda.Fundo;
                }
            }
            if (carousel.Dia2.Date >= agenda.Data.Date)
            {

                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleSeg = agenda.Titulo;
                    listaAgenda.BackGroundColorSeg = agenda.Fundo;
                }
            }
            if (carousel.Dia3.Date >= agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleTer = agenda.Titulo;
                    listaAgenda.BackGroundColorTer = agenda.Fundo;
                }
            }
            if (carousel.Dia4.Date >= agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleQua = agenda.Titulo;
                    listaAgenda.BackGroundColorQua = agenda.Fundo;
                }
            }
            if (carousel.Dia5.Date >= agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleQui = agenda.Titulo;
                    listaAgenda.BackGroundColorQui = agenda.Fundo;
                }
            }
            if (carousel.Dia6.Date >= agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleSex = agenda.Titulo;
                    listaAgenda.BackGroundColorSex = agenda.Fundo;
                }
            }
            if (carousel.Dia7.Date >= agenda.Data.Date)
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleSab = agenda.Titulo;
                    listaAgenda.BackGroundColorSab = agenda.Fundo;
                }
            }

        }

        private void PreencherBoxDataCarouselRepetirSemana(Carousel carousel, MainINF listaAgenda, Agendamento agenda, int horaLayout, int horaAgendamento)
        {

            // Weekdays are matched by the translated short names. Columns before the start date
            // stay empty.
            string diaDaSemana = GetNomeDiaSemana(agenda.Data.Date);

            if (carousel.Dia1.Date >= agenda.Data.Date)
            {
                // GetNomeDiaSemana formats the date again for every column, row and appointment,
                // up to seven formatting calls per appointment for each hour row.
                if (GetNomeDiaSemana(carousel.Dia1.Date) == diaDaSemana)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleDom = agenda.Titulo;
                        listaAgenda.BackGroundColorDom = agenda.Fundo;
                    }
                }
            }
            if (carousel.Dia2.Date >= agenda.Data.Date)
            {
                if (GetNomeDiaSemana(carousel.Dia2.Date) == diaDaSemana)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleSeg = agenda.Titulo;
                        listaAgenda.BackGroundColorSeg = agenda.Fundo;
                    }
                }
            }
            if (carousel.Dia3.Date >= agenda.Data.Date)
            {
                if (GetNomeDiaSemana(carousel.Dia3.Date) == diaDaSemana)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleTer = agenda.Titulo;
                        listaAgenda.BackGroundColorTer = agenda.Fundo;
                    }
                }
            }
            if (carousel.Dia4.Date >= agenda.Data.Date)
            {
                if (GetNomeDiaSemana(carousel.Dia4.Date) == diaDaSemana)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleQua = agenda.Titulo;
                        listaAgenda.BackGroundColorQua = agenda.Fundo;
                    }
                }

            }
            if (carousel.Dia5.Date >= agenda.Data.Date)
            {
                if (GetNomeDiaSemana(carousel.Dia5.Date) == diaDaSemana)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleQui = agenda.Titulo;
                        listaAgenda.BackGroundColorQui = agenda.Fundo;
                    }
                }
            }
            if (carousel.Dia6.Date >= agenda.Data.Date)
            {
                if (GetNomeDiaSemana(carousel.Dia6.Date) == diaDaSemana)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleSex = agenda.Titulo;
                        listaAgenda.BackGroundColorSex = agenda.Fundo;
                    }
                }
            }
            if (carousel.Dia7.Date >= agenda.Data.Date)
            {
                if (GetNomeDiaSemana(carousel.Dia7.Date) == diaDaSemana)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleSab = agenda.Titulo;
                        listaAgenda.BackGroundColorSab = agenda.Fundo;
                    }
                }
            }

        }

        private void PreencherBoxDataCarouselRepetirMes(Carousel carousel, MainINF listaAgenda, Agendamento agenda, int horaLayout, int horaAgendamento)
        {
            // Monthly repeats match on day-of-month only. A start on the 31st therefore never
            // appears in months that have fewer days.
            int numeroDia = agenda.Data.Date.Day;

            if (carousel.Dia1.Date >= agenda.Data.Date)
            {
                // For example, an appointment starting on 2024-03-15 is drawn on 2024-04-15 and
                // 2024-05-15, in whichever column those dates fall.
                if (carousel.Dia1.Date.Day == numeroDia)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleDom = agenda.Titulo;
                        listaAgenda.BackGroundColorDom = agenda.Fundo;
                    }
                }
            }
            if (carousel.Dia2.Date >= agenda.Data.Date)
            {
                if (carousel.Dia2.Date.Day == numeroDia)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleSeg = agenda.Titulo;
                        listaAgenda.BackGroundColorSeg = agenda.Fundo;
                    }
                }
            }
            if (carousel.Dia3.Date >= agenda.Data.Date)
            {
                if (carousel.Dia3.Date.Day == numeroDia)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleTer = agenda.Titulo;
                        listaAgenda.BackGroundColorTer = agenda.Fundo;
                    }
                }
            }
            if (carousel.Dia4.Date >= agenda.Data.Date)
            {
                if (carousel.Dia4.Date.Day == numeroDia)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleQua = agenda.Titulo;
                        listaAgenda.BackGroundColorQua = agenda.Fundo;
                    }
                }

            }
            if (carousel.Dia5.Date >= agenda.Data.Date)
            {
                if (carousel.Dia5.Date.Day == numeroDia)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleQui = agenda.Titulo;
                        listaAgenda.BackGroundColorQui = agenda.Fundo;
                    }
                }
            }
            if (carousel.Dia6.Date >= agenda.Data.Date)
            {
                if (carousel.Dia6.Date.Day == numeroDia)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleSex = agenda.Titulo;
                        listaAgenda.BackGroundColorSex = agenda.Fundo;
                    }
                }
            }
            if (carousel.Dia7.Date >= agenda.Data.Date)
            {
                if (carousel.Dia7.Date.Day == numeroDia)
                {
                    if (horaLayout == horaAgendamento)
                    {
                        listaAgenda.TitleSab = agenda.Titulo;
                        listaAgenda.BackGroundColorSab = agenda.Fundo;
                    }
                }
            }

        }

        private void PreencherBoxDataCarouselRepetirAno(Carousel carousel, MainINF listaAgenda, Agendamento agenda, int horaLayout, int horaAgendamento)
        {
            // Yearly repeats match day and month. Because this is an else-if chain, at most one
            // column per week can match, which is enough since a day and month occur once a year.
            if (carousel.Dia1.Date >= agenda.Data.Date && DiaMesIgual(carousel.Dia1, agenda.Data))
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleDom = agenda.Titulo;
                    listaAgenda.BackGroundColorDom = agenda.Fundo;
                }
            }
            else if (carousel.Dia2.Date >= agenda.Data.Date && DiaMesIgual(carousel.Dia2, agenda.Data))
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleSeg = agenda.Titulo;
                    listaAgenda.BackGroundColorSeg = agenda.Fundo;
                }
            }
            else if (carousel.Dia3.Date >= agenda.Data.Date && DiaMesIgual(carousel.Dia3, agenda.Data))
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleTer = agenda.Titulo;
                    listaAgenda.BackGroundColorTer = agenda.Fundo;
                }
            }
            else if (carousel.Dia4.Date >= agenda.Data.Date && DiaMesIgual(carousel.Dia4, agenda.Data))
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleQua = agenda.Titulo;
                    listaAgenda.BackGroundColorQua = agenda.Fundo;
                }
            }
            else if (carousel.Dia5.Date >= agenda.Data.Date && DiaMesIgual(carousel.Dia5, agenda.Data))
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleQui = agenda.Titulo;
                    listaAgenda.BackGroundColorQui = agenda.Fundo;
                }
            }
            else if (carousel.Dia6.Date >= agenda.Data.Date && DiaMesIgual(carousel.Dia6, agenda.Data))
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleSex = agenda.Titulo;
                    listaAgenda.BackGroundColorSex = agenda.Fundo;
                }
            }
            else if (carousel.Dia7.Date >= agenda.Data.Date && DiaMesIgual(carousel.Dia7, agenda.Data))
            {
                if (horaLayout == horaAgendamento)
                {
                    listaAgenda.TitleSab = agenda.Titulo;
                    listaAgenda.BackGroundColorSab = agenda.Fundo;
                }
            }

        }

        /// <summary>
        /// The year is ignored. A start on 29 February therefore matches only in leap years,
        /// because other years have no such date to compare with.
        /// </summary>
        private bool DiaMesIgual(DateTime dataCarousel, DateTime dataAgenda)
        {
            if (dataCarousel.Date.Day == dataAgenda.Date.Day)
            {
                if (dataCarousel.Date.Month == dataAgenda.Date.Month)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This builds 24 rows with Ids 0 to 23 and labels "00:00" to "23:00". Each Id equals its
        /// index in the list, which the tap handlers and Limpar rely on when they index lstAgenda
        /// by Id.
        /// </summary>
        private ObservableCollection<MainINF> PreencherListaAgendaLimpa()
        {
            try
            {
                ObservableCollection<MainINF> lista = new ObservableCollection<MainINF>();

                for (int i = 0; i <= 23; i++)
                {
                    string hora;

                    // Single digits are padded, so 7 becomes "07" and every label has five
                    // characters, which the Substring(0, 2) hour reads depend on.
                    if (i < 10)
                    {
                        hora = "0" + i.ToString();
                    }
                    else
                    {
                        hora = i.ToString();
                    }

                    MainINF agenda = new MainINF();

                    agenda.Hora = hora + ":00";
                    agenda.Id = i;

                    // Each command captures its own agenda object, so every row reports the hour
                    // it was created for.
                    agenda.SelectedChangeDom = new Command(async (c) => await executeDom(agenda.Id));
                    agenda.SelectedChangeSeg = new Command(async (c) => await executeSeg(agenda.Id));
                    agenda.SelectedChangeTer = new Command(async (c) => await executeTer(agenda.Id));
                    agenda.SelectedChangeQua = new Command(async (c) => await executeQua(agenda.Id));
                    agenda.SelectedChangeQui = new Command(async (c) => await executeQui(agenda.Id));
                    agenda.SelectedChangeSex = new Command(async (c) => await executeSex(agenda.Id));
                    agenda.SelectedChangeSab = new Command(async (c) => await executeSab(agenda.Id));

                    lista.Add(agenda);
                }

                return lista;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // The exception is logged and thrown again to the caller. PreencheCarousel's catch
                // then logs it again, and in AtualizarDadosCarouselView it leaves Atualizado
                // false.
                throw ex;
            }
        }

        /// <summary>
        /// This tints every row of the column for dataaux, which is always today. It records which
        /// weekday and which page hold that tint so that Limpar can restore it. Posicao is recorded
        /// rather than the index of this carousel, so this is only right when the page being loaded
        /// is the current one.
        /// </summary>
        private void PreencherCorDoDiaList(Carousel carousel, DateTime dataaux)
        {
            try
            {
                // Dia1 to Dia7 are seven different dates, so at most one branch runs and only one
                // column is tinted.
                if (carousel.Dia1.Date == dataaux.Date)
                {
                    for (int i = 0; i < carousel.lstAgenda.Count; i++)
                    {
                        carousel.lstAgenda[i].BackGroundColorDom = corDefundodaListaDoDiaAtual;
                        CorPadraoDoDiaSelecionado = NomeDia.Dom;
                        // These two values are stored once per row, with the same result each
                        // time; the last write is the one Limpar sees.
                        PosicaoQueTemCorPadraoDoDia = Posicao;
                    }
                }
                else if (carousel.Dia2.Date == dataaux.Date)
                {
                    for (int i = 0; i < carousel.lstAgenda.Count; i++)
                    {
                        carousel.lstAgenda[i].BackGroundColorSeg = corDefundodaListaDoDiaAtual;
                        CorPadraoDoDiaSelecionado = NomeDia.Seg;
                        PosicaoQueTemCorPadraoDoDia = Posicao;
                    }
                }
                else if (carousel.Dia3.Date == dataaux.Date)
                {
                    for (int i = 0; i < carousel.lstAgenda.Count; i++)
                    {
                        carousel.lstAgenda[i].BackGroundColorTer = corDefundodaListaDoDiaAtual;
                        CorPadraoDoDiaSelecionado = NomeDia.Ter;
                        PosicaoQueTemCorPadraoDoDia = Posicao;
                    }
                }
                else if (carousel.Dia4.Date == dataaux.Date)
                {
                    for (int i = 0; i < carousel.lstAgenda.Count; i++)
                    {
                        carousel.lstAgenda[i].BackGroundColorQua = corDefundodaListaDoDiaAtual;
                        CorPadraoDoDiaSelecionado = NomeDia.Qua;
                        PosicaoQueTemCorPadraoDoDia = Posicao;
                    }
                }
                else if (carousel.Dia5.Date == dataaux.Date)
                {
                    for (int i = 0; i < carousel.lstAgenda.Count; i++)
                    {
                        carousel.lstAgenda[i].BackGroundColorQui = corDefundodaListaDoDiaAtual;
                        CorPadraoDoDiaSelecionado = NomeDia.Qui;
                        PosicaoQueTemCorPadraoDoDia = Posicao;
                    }
                }
                else if (carousel.Dia6.Date == dataaux.Date)
                {
                    for (int i = 0; i < carousel.lstAgenda.Count; i++)
                    {
                        carousel.lstAgenda[i].BackGroundColorSex = corDefundodaListaDoDiaAtual;
                        CorPadraoDoDiaSelecionado = NomeDia.Sex;
                        PosicaoQueTemCorPadraoDoDia = Posicao;
                    }
                }
                else if (carousel.Dia7.Date == dataaux.Date)
                {
                    for (int i = 0; i < carousel.lstAgenda.Count; i++)
                    {
                        carousel.lstAgenda[i].BackGroundColorSab = corDefundodaListaDoDiaAtual;
                        CorPadraoDoDiaSelecionado = NomeDia.Sab;
                        PosicaoQueTemCorPadraoDoDia = Posicao;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This returns the first page that contains the date, or 0 when none does. The caller
        /// cannot tell "not found" apart from the first page.
        /// </summary>
        private int PosicaoData(DateTime data)
        {
            // Pages are scanned from index 0, and the seven days of each page are tested in turn,
            // which is at most 679 comparisons for 97 pages.
            for (int i = 0; i < CarouselView.Count; i++)
            {
                if (CarouselView[i].Dia1.Date == data.Date)
                    return i;

                if (CarouselView[i].Dia2.Date == data.Date)
                    return i;

                if (CarouselView[i].Dia3.Date == data.Date)
                    return i;

                if (CarouselView[i].Dia4.Date == data.Date)
                    return i;

                if (CarouselView[i].Dia5.Date == data.Date)
                    return i;

                if (CarouselView[i].Dia6.Date == data.Date)
                    return i;

                if (CarouselView[i].Dia7.Date == data.Date)
                    return i;
            }

            return 0;
        }

        /// <summary>
        /// This restores the cell that was last selected to its resting colour: today's tint when
        /// it is in today's column on today's page, and white otherwise. It also clears its flag
        /// and its "+" title. It always works on the current page, so a selection left on another
        /// page is not restored. When _limparUltimoSelecionado is false, one call is skipped and
        /// the flag is re-armed.
        /// </summary>
        private void Limpar(string Dia)
        {
            // The early return re-arms the flag, so the skip affects exactly one call, whichever
            // caller makes it.
            if (!_limparUltimoSelecionado)
            {
                _limparUltimoSelecionado = true;
                return;
            }

            try
            {
                // Dia chooses which column of row IdUltimaLista is reset. An unknown value, such
                // as the initial empty string, matches no branch.
                if (Dia == NomeDia.Dom)
                {
                    // Today's tint is restored only when both the column and the current page
                    // match what PreencherCorDoDiaList recorded; otherwise the cell is set to
                    // white.
                    if (CorPadraoDoDiaSelecionado == NomeDia.Dom && Posicao == PosicaoQueTemCorPadraoDoDia)
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorDom = corDefundodaListaDoDiaAtual;
                    }
                    else
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorDom = _backGroundColorWhite;
                    }

                    CarouselView[Posicao].lstAgenda[IdUltimaLista].Dom = false;
                    CarouselView[Posicao].lstAgenda[IdUltimaLista].TitleDom = "";
                }
                else if (Dia == NomeDia.Seg)
                {
                    if (CorPadraoDoDiaSelecionado == NomeDia.Seg && Posicao == PosicaoQueTemCorPadraoDoDia)
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorSeg = corDefundodaListaDoDiaAtual;
                    }
                    else
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorSeg = _backGroundColorWhite;
                    }

                    CarouselView[Posicao].lstAgenda[IdUltimaLista].Seg = false;
                    CarouselView[Posicao].lstAgenda[IdUltimaLista].TitleSeg = "";
                }
                else if (Dia == NomeDia.Ter)
                {
                    if (CorPadraoDoDiaSelecionado == NomeDia.Ter && Posicao == PosicaoQueTemCorPadraoDoDia)
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorTer = corDefundodaListaDoDiaAtual;
                    }
                    else
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorTer = _backGroundColorWhite;
                    }

                    CarouselView[Posicao].lstAgenda[IdUltimaLista].Ter = false;
                    CarouselView[Posicao].lstAgenda[IdUltimaLista].TitleTer = "";
                }
                else if (Dia == NomeDia.Qua)
                {
                    if (CorPadraoDoDiaSelecionado == NomeDia.Qua && Posicao == PosicaoQueTemCorPadraoDoDia)
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorQua = corDefundodaListaDoDiaAtual;
                    }
                    else
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorQua = _backGroundColorWhite;
                    }

                    CarouselView[Posicao].lstAgenda[IdUltimaLista].Qua = false;
                    CarouselView[Posicao].lstAgenda[IdUltimaLista].TitleQua = "";
                }
                else if (Dia == NomeDia.Qui)
                {
                    if (CorPadraoDoDiaSelecionado == NomeDia.Qui && Posicao == PosicaoQueTemCorPadraoDoDia)
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorQui = corDefundodaListaDoDiaAtual;
                    }
                    else
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorQui = _backGroundColorWhite;
                    }

                    CarouselView[Posicao].lstAgenda[IdUltimaLista].Qui = false;
                    CarouselView[Posicao].lstAgenda[IdUltimaLista].TitleQui = "";
                }
                else if (Dia == NomeDia.Sex)
                {
                    if (CorPadraoDoDiaSelecionado == NomeDia.Sex && Posicao == PosicaoQueTemCorPadraoDoDia)
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorSex = corDefundodaListaDoDiaAtual;
                    }
                    else
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorSex = _backGroundColorWhite;
                    }

                    CarouselView[Posicao].lstAgenda[IdUltimaLista].Sex = false;
                    CarouselView[Posicao].lstAgenda[IdUltimaLista].TitleSex = "";
                }
                else if (Dia == NomeDia.Sab)
                {
                    if (CorPadraoDoDiaSelecionado == NomeDia.Sab && Posicao == PosicaoQueTemCorPadraoDoDia)
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorSab = corDefundodaListaDoDiaAtual;
                    }
                    else
                    {
                        CarouselView[Posicao].lstAgenda[IdUltimaLista].BackGroundColorSab = _backGroundColorWhite;
                    }

                    CarouselView[Posicao].lstAgenda[IdUltimaLista].Sab = false;
                    CarouselView[Posicao].lstAgenda[IdUltimaLista].TitleSab = "";
                }

                // Writing the item back to its own index makes the list redraw it.
                CarouselView[Posicao].lstAgenda[IdUltimaLista] = CarouselView[Posicao].lstAgenda[IdUltimaLista];
            }
            catch (Exception ex)
            {
                // Console.Write is used here instead of WriteLine, so the message is not followed
                // by a line break.
                Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// This sets Dia1 to Dia7 to Sunday through Saturday of the week that contains data. The
        /// match is made by comparing the lower-cased short day name with the translator's labels.
        /// If no label matches, the day fields are left at their defaults.
        /// </summary>
        private void PreencheCarousel(Carousel caroulsel, DateTime data)
        {
            try
            {
                // Pull-to-refresh reloads this page and clears the last selection. IsRefreshing is
                // reset only after the toast, so the spinner stays visible until then.
                caroulsel.RefreshCommand = new Command(async () =>
                                                {
                                                    Limpar(DiaUltimoLista);
                                                    await AtualizarDadosCarouselView(caroulsel);
                                                    await _dialogService.MostrarToast(TradutorModel.Current.Sincronizacao);
                                                    caroulsel.IsRefreshing = false;
                                                });

                // The translated labels shown in the header also serve as the keys that the seed's
                // day name is compared with below.
                caroulsel.Dom = TradutorModel.Current.Dom;
                caroulsel.Seg = TradutorModel.Current.Seg;
                caroulsel.Ter = TradutorModel.Current.Ter;
                caroulsel.Qua = TradutorModel.Current.Qua;
                caroulsel.Qui = TradutorModel.Current.Qui;
                caroulsel.Sex = TradutorModel.Current.Sex;
                caroulsel.Sab = TradutorModel.Current.Sab;

                // For example, a seed on Wednesday 2024-06-12 sets Dia1 to Sunday 2024-06-09 and
                // Dia7 to Saturday 2024-06-15.
                string diaDaSemana = GetNomeDiaSemana(data).ToLower();
                // The seven tests are separate ifs, not an else-if chain. If two labels were
                // equal, the later branch would overwrite the day fields.
                if (diaDaSemana == caroulsel.Dom)
                {
                    caroulsel.Dia1 = data;
                    caroulsel.Dia2 = data.AddDays(1);
                    caroulsel.Dia3 = data.AddDays(2);
                    caroulsel.Dia4 = data.AddDays(3);
                    caroulsel.Dia5 = data.AddDays(4);
                    caroulsel.Dia6 = data.AddDays(5);
                    caroulsel.Dia7 = data.AddDays(6);

                    // Each colour is computed from the day's own year, month and day, so a week
                    // that spans two months or two years still gets the correct colour for each
                    // day.
                    caroulsel.CorDia1 = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorDia2 = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorDia3 = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorDia4 = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorDia5 = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorDia6 = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorDia7 = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);

                    // The header colours Cor* take the same values as CorDia1 to CorDia7.
                    caroulsel.CorDom = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorSeg = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorTer = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorQua = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorQui = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorSex = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorSab = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);
                }

                if (diaDaSemana == caroulsel.Seg)
                {
                    caroulsel.Dia1 = data.AddDays(-1);
                    caroulsel.Dia2 = data;
                    caroulsel.Dia3 = data.AddDays(1);
                    caroulsel.Dia4 = data.AddDays(2);
                    caroulsel.Dia5 = data.AddDays(3);
                    caroulsel.Dia6 = data.AddDays(4);
                    caroulsel.Dia7 = data.AddDays(5);

                    caroulsel.CorDia1 = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorDia2 = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorDia3 = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorDia4 = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorDia5 = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorDia6 = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorDia7 = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);

                    caroulsel.CorDom = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorSeg = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorTer = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorQua = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorQui = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorSex = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorSab = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);

                }

                if (diaDaSemana == caroulsel.Ter)
                {
                    caroulsel.Dia1 = data.AddDays(-2);
                    caroulsel.Dia2 = data.AddDays(-1);
                    caroulsel.Dia3 = data;
                    caroulsel.Dia4 = data.AddDays(1);
                    caroulsel.Dia5 = data.AddDays(2);
                    caroulsel.Dia6 = data.AddDays(3);
                    caroulsel.Dia7 = data.AddDays(4);

                    caroulsel.CorDia1 = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorDia2 = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorDia3 = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorDia4 = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorDia5 = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorDia6 = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorDia7 = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);

                    caroulsel.CorDom = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorSeg = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorTer = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorQua = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorQui = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorSex = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorSab = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);
                }

                if (diaDaSemana == caroulsel.Qua)
                {
                    caroulsel.Dia1 = data.AddDays(-3);
                    caroulsel.Dia2 = data.AddDays(-2);
                    caroulsel.Dia3 = data.AddDays(-1);
                    caroulsel.Dia4 = data;
                    caroulsel.Dia5 = data.AddDays(1);
                    caroulsel.Dia6 = data.AddDays(2);
                    caroulsel.Dia7 = data.AddDays(3);

                    caroulsel.CorDia1 = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorDia2 = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorDia3 = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorDia4 = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorDia5 = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorDia6 = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorDia7 = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);

                    caroulsel.CorDom = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorSeg = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorTer = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorQua = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorQui = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorSex = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorSab = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);
                }

                if (diaDaSemana == caroulsel.Qui)
                {
                    caroulsel.Dia1 = data.AddDays(-4);
                    caroulsel.Dia2 = data.AddDays(-3);
                    caroulsel.Dia3 = data.AddDays(-2);
                    caroulsel.Dia4 = data.AddDays(-1);
                    caroulsel.Dia5 = data;
                    caroulsel.Dia6 = data.AddDays(1);
                    caroulsel.Dia7 = data.AddDays(2);

                    caroulsel.CorDia1 = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorDia2 = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorDia3 = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorDia4 = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorDia5 = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorDia6 = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorDia7 = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);

                    caroulsel.CorDom = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorSeg = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorTer = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorQua = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorQui = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorSex = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorSab = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);

                }

                if (diaDaSemana == caroulsel.Sex)
                {
                    caroulsel.Dia1 = data.AddDays(-5);
                    caroulsel.Dia2 = data.AddDays(-4);
                    caroulsel.Dia3 = data.AddDays(-3);
                    caroulsel.Dia4 = data.AddDays(-2);
                    caroulsel.Dia5 = data.AddDays(-1);
                    caroulsel.Dia6 = data;
                    caroulsel.Dia7 = data.AddDays(1);

                    caroulsel.CorDia1 = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorDia2 = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorDia3 = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorDia4 = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorDia5 = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorDia6 = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorDia7 = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);

                    caroulsel.CorDom = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorSeg = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorTer = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorQua = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorQui = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorSex = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorSab = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);

                }

                if (diaDaSemana == caroulsel.Sab)
                {
                    caroulsel.Dia1 = data.AddDays(-6);
                    caroulsel.Dia2 = data.AddDays(-5);
                    caroulsel.Dia3 = data.AddDays(-4);
                    caroulsel.Dia4 = data.AddDays(-3);
                    caroulsel.Dia5 = data.AddDays(-2);
                    caroulsel.Dia6 = data.AddDays(-1);
                    caroulsel.Dia7 = data;

                    caroulsel.CorDia1 = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorDia2 = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorDia3 = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorDia4 = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorDia5 = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorDia6 = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorDia7 = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);

                    caroulsel.CorDom = AnalisarDataRetornandoCor(caroulsel.Dia1.Year, caroulsel.Dia1.Month, caroulsel.Dia1.Day);
                    caroulsel.CorSeg = AnalisarDataRetornandoCor(caroulsel.Dia2.Year, caroulsel.Dia2.Month, caroulsel.Dia2.Day);
                    caroulsel.CorTer = AnalisarDataRetornandoCor(caroulsel.Dia3.Year, caroulsel.Dia3.Month, caroulsel.Dia3.Day);
                    caroulsel.CorQua = AnalisarDataRetornandoCor(caroulsel.Dia4.Year, caroulsel.Dia4.Month, caroulsel.Dia4.Day);
                    caroulsel.CorQui = AnalisarDataRetornandoCor(caroulsel.Dia5.Year, caroulsel.Dia5.Month, caroulsel.Dia5.Day);
                    caroulsel.CorSex = AnalisarDataRetornandoCor(caroulsel.Dia6.Year, caroulsel.Dia6.Month, caroulsel.Dia6.Day);
                    caroulsel.CorSab = AnalisarDataRetornandoCor(caroulsel.Dia7.Year, caroulsel.Dia7.Month, caroulsel.Dia7.Day);
                }

                // A fresh 24-row grid is attached when the page is built, so a page that has never
                // been loaded still has rows to show until AtualizarDadosCarouselView replaces it.
                caroulsel.lstAgenda = PreencherListaAgendaLimpa();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Past days are grey, today uses _corDoDia and future days are darker grey. The comparison
        /// uses local today's date with no time.
        /// </summary>
        private string AnalisarDataRetornandoCor(int ano, int mes, int Dia)
        {

            // For example, with today 2024-06-12, 2024-06-11 returns _corNaodisponivel, 2024-06-12
            // returns _corDoDia and 2024-06-13 returns _corDisponivel.
            DateTime data = new DateTime(ano, mes, Dia, 0, 0, 0);
            if (data < DateTime.Now.Date)
            {
                return _corNaodisponivel;
            }
            else if (data == DateTime.Now.Date)
            {
                return _corDoDia;
            }
            else
            {
                return _corDisponivel;
            }
        }

        private void AdicionarCarouselFinal(int qnt)
        {
            // The appended page is the week after the last one: with the initial _dia of 672 its
            // seed is datainicial plus 679 days, and datamax moves to that date.
            _dia = _dia + 7;
            // The new seed is computed from datainicial, which stays fixed, so the window only
            // grows at its end, and the indexes of existing pages and Posicao remain valid.
            DateTime dataMaxima = datainicial.AddDays(_dia);
            datamax = dataMaxima;

            Carousel carousel = new Carousel();
            PreencheCarousel(carousel, dataMaxima);
            // Add raises a collection change on the existing ObservableCollection, so the bound
            // carousel gains one page without its whole list being replaced.
            this.CarouselView.Add(carousel);
        }


        /// <summary>
        /// These values have to match DiaUltimoLista and CorPadraoDoDiaSelecionado, which are
        /// compared as strings.
        /// </summary>
        private static class NomeDia
        {
            public const string Sab = "Sab";
            public const string Sex = "Sex";
            public const string Qui = "Qui";
            public const string Qua = "Qua";
            public const string Ter = "Ter";
            public const string Seg = "Seg";
            public const string Dom = "Dom";
        }

        /// <summary>
        /// These are lower-case abbreviations from January to December, compared with GetNomeMes
        /// output after ToLower.
        /// </summary>
        private static class NomeMes
        {
            public const string jan = "jan";
            public const string fev = "fev";
            public const string mar = "mar";
            public const string abr = "abr";
            public const string mai = "mai";
            public const string jun = "jun";
            public const string jul = "jul";
            public const string ago = "ago";
            public const string set = "set";
            /// <summary>
            /// This is named outu because out is a C# keyword. The value is still the month
            /// abbreviation that GetNomeMes returns.
            /// </summary>
            public const string outu = "out";
            public const string nov = "nov";
            public const string dez = "dez";
        }

        /// <summary>
        /// _corDoDia is today's colour, taken from Cores.Current.CorAzul in the constructor. It
        /// colours today's header and the text of the highlighted month tile.
        /// </summary>
        private string _corDoDia;
        
        /// <summary>
        /// This is today's column tint in the grid. PreencherCorDoDiaList sets it, Limpar restores
        /// it, and the tap handlers treat a cell with it as free.
        /// </summary>
        const string corDefundodaListaDoDiaAtual = "#f7f7f7";
        /// <summary>
        /// executeSab-style tap handlers treat a cell with this colour as selected, so an
        /// appointment whose Fundo has the same value would also count as a free cell.
        /// </summary>
        const string _corDoDiaSelecionado = "#00A2E8";
        /// <summary>
        /// _corDisponivel is the header colour for days after today, and _corNaodisponivel the
        /// colour for days before today.
        /// </summary>
        const string _corDisponivel = "#808080";
        const string _corNaodisponivel = "#bfbfbf";
        /// <summary>
        /// This string is compared directly with the cell colour values. An appointment colour
        /// written in any other form counts as an appointment rather than a free cell.
        /// </summary>
        const string _backGroundColorWhite = "White";
        const string _simboloMais = "+";
    }
}
