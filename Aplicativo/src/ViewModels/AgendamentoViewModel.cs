/*
 * Backs a page that lists appointments for one weekly-agenda slot, one chosen appointment, or a
 * filtered range, and lets the user expand, add, edit and delete them. The constructor picks one
 * of three modes from its optional arguments and wires the same commands in each, giving every
 * loaded item Edit and Delete commands that call back into this view model. Add and edit both go
 * through PushAgendamentoADD with the date cut to the whole hour. Delete marks the current
 * Agendamento as excluded, updates it locally and, for a known user or device, through the
 * service, then reloads with the query that matches the mode and leaves the page when nothing is
 * left.
 */
using System;
using System.Collections.Generic;
using Base.BaseApp;
using Base.Interfaces;
using System.Collections.ObjectModel;
using Aplicativo.Models;
using Xamarin.Forms;
using Base.ViewModels.Base;
using System.Threading.Tasks;
using Aplicativo.Repository;
using Aplicativo.View;
using Aplicativo.Tradutor;
using Aplicativo.Repository.Interfaces;
using Aplicativo.Services.Interfaces;
using Base.ViewModels.Base.Interfaces;
using System.Linq;

namespace Aplicativo.ViewModels
{
    class AgendamentoViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as Cores.Current.CorAzul, then takes the Fundo of the single appointment or of
        /// the last item loaded.
        /// </summary>
        private string _fundo;
        public string Fundo
        {
            get => _fundo;
            set => SetProperty(ref _fundo, value);
        }

        private ObservableCollection<Agendamento> _lstAgendamento;
        /// <summary>
        /// The appointment that edit and delete act on: the constructor's single appointment,
        /// otherwise the item last passed to ItensCommand; in the other modes it stays null until
        /// an item is tapped.
        /// </summary>
        private Agendamento Agendamento;
        /// <summary>
        /// Non-null marks the filtered mode, and executeExcluir uses that to choose which query
        /// reloads the list.
        /// </summary>
        private List<Agendamento> LstAux;
        /// <summary>
        /// The slot date given to the constructor, used by add and by the slot reload after a
        /// delete.
        /// </summary>
        private DateTime dataAux;
        private ObservableCollection<string> _filtros;
        private string filtro;
        private bool _isVisible;
        private string _titulo;

        IAgendamentoRepository _agendamentoRepository;
        IAgendamentoService _agendamentoService;
        IDialogService _dialogService;
        INavigationService _navigationService;

        public Command SelectedChangeFechar { get; set; }
        public ObservableCollection<Agendamento> lstAgendamento
        {
            get => _lstAgendamento;
            set => SetProperty(ref _lstAgendamento, value);
        }
        public Command<Agendamento> ItensCommand { get; }
        public Command SelectedChangeAdd { get; set; }

        public ObservableCollection<string> Filtros
        {
            get => _filtros;
            set => SetProperty(ref _filtros, value);
        }
        public string Filtro
        {
            get => filtro;
            set
            {
                // Every assignment reloads the list through AtualizarLista, including the first
                // one made in the constructor.
                SetProperty(ref filtro, value);
                AtualizarLista(filtro);
            }
        }
        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }
        public string Titulo
        {
            get => _titulo;
            set => SetProperty(ref _titulo, value);
        }

        public AgendamentoViewModel(INavigationService navigationService
                                  , IDialogService dialogService
                                  , IAgendamentoService agendamentoService
                                  , IAgendamentoRepository agendamentoRepository
                                  , DateTime data
                                  , Agendamento agendamento = null
                                  , List<Agendamento> lstAux = null)
        {
            // "dddd" gives the full weekday name in the current culture, and only its first letter
            // is upper-cased, so "segunda-feira" becomes "Segunda-feira".
            var diaSemana = data.ToString("dddd");
            Titulo = diaSemana.Substring(0, 1).ToUpper() + diaSemana.Substring(1);

            _agendamentoRepository = agendamentoRepository;
            _agendamentoService = agendamentoService;
            _dialogService = dialogService;
            _navigationService = navigationService;

            Fundo = Cores.Current.CorAzul;

            // Modes are tried in order: single appointment, then a given list, then the slot
            // loaded from the repository.
            if (agendamento != null)
            {
                Agendamento = agendamento;
                dataAux = data;
                ItensCommand = new Command<Agendamento>(ExecuteShowContentCommand);
                SelectedChangeAdd = new Command(executeAgendaAdd);
                SelectedChangeFechar = new Command(executeFechar);
                lstAgendamento = new ObservableCollection<Agendamento>();
                #region Agendamento

                // Edit passes the appointment's own Data, which executeEditar cuts to the hour.
                Agendamento.EditarCommand = new Command(() => { executeEditar(Agendamento.Data); });
                Agendamento.ExcluirCommand = new Command(() => { executeExcluir(); });
                Fundo = Agendamento.Fundo;
                lstAgendamento.Add(Agendamento);

                #endregion

            }
            else if (lstAux != null)
            {
                IsVisible = true;

                Filtros = new ObservableCollection<string>();
                Filtros.Add(TradutorModel.Current.Ontem);
                Filtros.Add(TradutorModel.Current.Hoje);
                Filtros.Add(TradutorModel.Current.Amanha);
                Filtros.Add(TradutorModel.Current.Proximos7Dias);
                Filtros.Add(TradutorModel.Current.EsteMes);
                Filtros.Add(TradutorModel.Current.ProximoMes);
                Filtros.Add(TradutorModel.Current.Tudo);

                // The setter starts AtualizarLista, which waits 250 ms before querying, so the
                // items copied from lstAux below show first and are then replaced by today's list.
                Filtro = TradutorModel.Current.Hoje;

                LstAux = lstAux;
                dataAux = data;
                ItensCommand = new Command<Agendamento>(ExecuteShowContentCommand);
                SelectedChangeAdd = new Command(executeAgendaAdd);
                SelectedChangeFechar = new Command(executeFechar);

                lstAgendamento = new ObservableCollection<Agendamento>();

                foreach (var item in lstAux)
                {
                    item.EditarCommand = new Command(() => { executeEditar(item.Data); });
                    item.ExcluirCommand = new Command(() => { executeExcluir(); });

                    lstAgendamento.Add(item);
                }
                // The toast reflects the list passed in, not the filtered result that replaces it.
                if (lstAux.Count == 0)
                {
                    _dialogService.MostrarToast(TradutorModel.Current.NenhumEvento);
                }
            }
            else
            {
                dataAux = data;
                ItensCommand = new Command<Agendamento>(ExecuteShowContentCommand);
                SelectedChangeAdd = new Command(executeAgendaAdd);
                SelectedChangeFechar = new Command(executeFechar);

                lstAgendamento = new ObservableCollection<Agendamento>();

                // Loads off the UI thread; items are added to the bound collection back on the UI
                // thread, and Fundo ends up as the colour of the last item in the slot.
                Task.Run(() =>
                {
                    var lstAux = _agendamentoRepository.GetListDiaHoraAgendaSemanal(data);

                    // A null result leaves the list empty and Fundo blue, with no message.
                    if (lstAux == null)
                        return;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        foreach (var item in lstAux)
                        {
                            item.EditarCommand = new Command(() => { executeEditar(item.Data); });
                            item.ExcluirCommand = new Command(() => { executeExcluir(); });

                            Fundo = item.Fundo;
                            lstAgendamento.Add(item);

                        }
                    });
                });
            }
        }

        /// <summary>
        /// Maps the translated filter label to a repository query; a label matching none, Tudo
        /// included, returns GetList(). Hoje passes DateTime.Now with its time, the others pass
        /// midnight dates. ProximoMes adds a month to today's date, so on 31 January it passes 28
        /// or 29 February to GetListMes.
        /// </summary>
        private async Task<List<Agendamento>> RetornarListaPorFiltro(string Filtro)
        {
            // Awaited first, so a caller setting Filtro gets control back before any query runs.
            await Task.Delay(250);
            if (Filtro == TradutorModel.Current.Ontem)
                return _agendamentoRepository.GetListDiaAgendamentos(DateTime.Now.Date.AddDays(-1));
            else if (Filtro == TradutorModel.Current.Hoje)
                return _agendamentoRepository.GetListDiaAgendamentos(DateTime.Now);
            else if (Filtro == TradutorModel.Current.Amanha)
                return _agendamentoRepository.GetListDiaAgendamentos(DateTime.Now.Date.AddDays(1));
            else if (Filtro == TradutorModel.Current.Proximos7Dias)
                return _agendamentoRepository.GetListProximos7Dias();
            else if (Filtro == TradutorModel.Current.EsteMes)
                return _agendamentoRepository.GetListMes(DateTime.Now);
            else if (Filtro == TradutorModel.Current.ProximoMes)
                return _agendamentoRepository.GetListMes(DateTime.Now.Date.AddMonths(1));

            return _agendamentoRepository.GetList();
        }

        /// <summary>
        /// Nothing awaits this async void method, so errors are caught here and shown as an alert.
        /// A new collection is built and assigned, then the result is kept in LstAux.
        /// </summary>
        async void AtualizarLista(string Filtro)
        {
            try
            {
                var lstAux = await RetornarListaPorFiltro(Filtro);

                lstAgendamento = new ObservableCollection<Agendamento>();
                foreach (var item in lstAux)
                {
                    item.EditarCommand = new Command(() => { executeEditar(item.Data); });
                    item.ExcluirCommand = new Command(() => { executeExcluir(); });

                    lstAgendamento.Add(item);
                }

                LstAux = lstAux;

            }
            catch (Exception e)
            {
                await _dialogService.DisplayAlert(TradutorModel.Current.Atencao, e.Message, TradutorModel.Current.OK);
            }
        }

        /// <summary>
        /// After confirmation it acts on the Agendamento field, not on the row whose button raised
        /// the command.
        /// </summary>
        async void executeExcluir()
        {
            if (await _dialogService.DisplayAlert(TradutorModel.Current.TituloExcluir, TradutorModel.Current.MsgExcluirEvento, TradutorModel.Current.BotaoExcluir, TradutorModel.Current.BotaoCancelar))
            {
                try
                {
                    await _dialogService.MostrarLoading();

                    var ageDal = new AgendamentoRepository();

                    // The appointment's notification is cancelled by its Id before the record
                    // changes.
                    await _dialogService.CancelarNotificacao(Agendamento.Id);

                    // Deleting is a status change: the record is updated with Situacao "EXCLUIDO"
                    // rather than removed.
                    Agendamento.Situacao = "EXCLUIDO";

                    ageDal.Update(Agendamento);

                    IConfiguracaoBase configuracaoBase = IoC.Resolve<IConfiguracaoBase>();

                    // The change goes to the service only when the user or device has a code above
                    // zero; otherwise it stays local.
                    if (configuracaoBase.UsuarioModel.Codigo > 0 || configuracaoBase.UsuarioModel.CodigoDevice > 0)
                    {
                        await _agendamentoService.Update(Agendamento);
                    }


                    // Subscribers to "AtualizarDados" with AgendaSemanaPage as sender type are
                    // told to refresh; a fresh page instance serves as sender.
                    MessagingCenter.Send(new AgendaSemanaPage(), "AtualizarDados");

                    lstAgendamento.Clear();
                    // Filtered mode repeats the current filter query; the other modes reload the
                    // constructor's slot.
                    if (LstAux != null)
                    {
                        foreach (var item in await RetornarListaPorFiltro(Filtro))
                        {
                            item.EditarCommand = new Command(() => { executeEditar(item.Data); });
                            item.ExcluirCommand = new Command(() => { executeExcluir(); });

                            Fundo = item.Fundo;
                            lstAgendamento.Add(item);
                        }
                    }
                    else
                    {
                        // The slot's own query, as when the page opened, so its repeating
                        // appointments stay listed.
                        foreach (var item in ageDal.GetListDiaHoraAgendaSemanal(dataAux))
                        {
                            item.EditarCommand = new Command(() => { executeEditar(item.Data); });
                            item.ExcluirCommand = new Command(() => { executeExcluir(); });

                            Fundo = item.Fundo;
                            lstAgendamento.Add(item);
                        }
                    }

                    // When the delete leaves nothing to show, the page closes.
                    if (lstAgendamento.Count == 0)
                    {
                        await _navigationService.PopAsync();
                    }
                }
                catch (Exception e)
                {
                    // Any failure in the delete steps is shown as a toast with the exception
                    // message.
                    await _dialogService.MostrarToast(e.Message);
                }
                finally
                {
                    // Runs whether the delete succeeded or failed, but neither call happens when
                    // the user cancels the confirmation.
                    await _dialogService.RemoverLoading();
                    await _dialogService.MostrarAnuncioIntential();
                }
            }
        }

        /// <summary>
        /// The parameter hides the dataAux field; minutes and seconds are dropped, so 14:35:20
        /// becomes 14:00:00, and the form receives the Agendamento field.
        /// </summary>
        async void executeEditar(DateTime dataAux)
        {
            var data = new DateTime(dataAux.Year, dataAux.Month, dataAux.Day, dataAux.Hour, 0, 0);
            await PushAgendamentoADD(data, Agendamento);
        }

        /// <summary>
        /// Opens the form for a new appointment at the slot's hour, with no existing appointment.
        /// </summary>
        async void executeAgendaAdd()
        {
            var data = new DateTime(dataAux.Year, dataAux.Month, dataAux.Day, dataAux.Hour, 0, 0);
            await PushAgendamentoADD(data, null);
        }

        /// <summary>
        /// Id of the expanded item, or -1 when none is expanded.
        /// </summary>
        int IdAux = -1;
        /// <summary>
        /// Toggles details: tapping an item expands it alone and makes it the current Agendamento;
        /// tapping the expanded item again collapses all.
        /// </summary>
        void ExecuteShowContentCommand(Agendamento obj)
        {
            Agendamento = obj;

            if (IdAux == obj.Id)
            {
                var newLstAgendamento = new ObservableCollection<Agendamento>();
                foreach (var item in lstAgendamento)
                {
                    item.IsVisivel = false;
                    newLstAgendamento.Add(item);
                }
                // A new collection is assigned so the list property itself changes and the bound
                // view redraws every row.
                lstAgendamento = newLstAgendamento;
                IdAux = -1;
                return;
            }

            var novaLista = new ObservableCollection<Agendamento>();
            foreach (var item in lstAgendamento)
            {
                if (item.Id == obj.Id)
                {
                    item.IsVisivel = true;
                }
                else
                {
                    item.IsVisivel = false;
                }

                novaLista.Add(item);

            }
            lstAgendamento = novaLista;

            IdAux = obj.Id;
        }

        /// <summary>
        /// Closes the page by popping it off the navigation stack.
        /// </summary>
        async void executeFechar()
        {
            await _navigationService.PopAsync();
        }

        /// <summary>
        /// A null appointment opens the form for a new entry; otherwise it edits the one given,
        /// with dependencies passed in this fixed order.
        /// </summary>
        async Task PushAgendamentoADD(DateTime data, Models.Agendamento agendamento)
        {
            await _navigationService.PushAsync<AgendaAddViewModel>(new object[] { _navigationService, _dialogService, _agendamentoService, _agendamentoRepository, data, agendamento });
        }
    }
}
