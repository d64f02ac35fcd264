/*
 * Backs a form that creates or edits an Agendamento. The constructor builds localized lists of
 * repetition options and reminder times, then fills the form either from a given date or from an
 * existing Agendamento. The five color flags act as a single choice, switched by the five image
 * commands. Saving checks the title, rebuilds the date from the chosen time and reads the reminder
 * minutes back out of the selected text. It then copies the form state onto the Agendamento and
 * stores it locally, and also through the remote service when the user has a user or device code.
 * Finally it schedules a local notification and returns to the root page.
 */
using Aplicativo.Models;
using Aplicativo.Models.Enums;
using Aplicativo.Repository.Interfaces;
using Aplicativo.Services.Interfaces;
using Aplicativo.Tradutor;
using Aplicativo.View;
using Base.BaseApp;
using Base.Helpers;
using Base.Interfaces;
using Base.ViewModels.Base;
using Base.ViewModels.Base.Interfaces;
using Base.Models.Notificacao;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Aplicativo.ViewModels
{
    /// <summary>
    /// The form binds to these properties; the commands change them and executeSalvar copies them
    /// onto Agendamento.
    /// </summary>
    internal class AgendaAddViewModel : BaseViewModel
    {
        public Command SalvarCommand
        {
            get; set;
        }
        public Command SelectedChangeFechar
        {
            get; set;
        }
        private ObservableCollection<string> _itemsTempo;
        /// <summary>
        /// Reminder choices as display text: first "at the time", then 5 to 60 minutes in steps of
        /// 5, 13 entries in all. executeSalvar turns the selected text back into a number, so these
        /// texts must keep the same layout.
        /// </summary>
        public ObservableCollection<string> itemsTempo
        {
            get { return _itemsTempo; }
            set { SetProperty(ref _itemsTempo, value); }
        }

        private string _itemTempo;
        public string itemTempo
        {
            get { return _itemTempo; }
            set { SetProperty(ref _itemTempo, value); }
        }

        private ObservableCollection<Repeticoes> _itemsRepeticoes;
        /// <summary>
        /// Ids 1 to 5 are compared with the integer value of RepeticoesEnum when an existing
        /// Agendamento is loaded. They are also stored as text in Agendamento.Repeticoes on save.
        /// </summary>
        public ObservableCollection<Repeticoes> itemsRepeticoes
        {
            get { return _itemsRepeticoes; }
            set { SetProperty(ref _itemsRepeticoes, value); }
        }

        private Repeticoes _itemRepeticoes;
        public Repeticoes itemRepeticoes
        {
            get { return _itemRepeticoes; }
            set { SetProperty(ref _itemRepeticoes, value); }
        }

        private DateTime _dataMinima;
        public DateTime DataMinima
        {
            get { return _dataMinima; }
            set { SetProperty(ref _dataMinima, value); }
        }

        private bool _azul;
        /// <summary>
        /// One of five color flags. The image commands leave exactly one of them true, and
        /// executeSalvar copies all five onto Agendamento.
        /// </summary>
        public bool Azul
        {
            get { return _azul; }
            set { SetProperty(ref _azul, value); }
        }

        private bool _vermelho;
        public bool Vermelho
        {
            get { return _vermelho; }
            set { SetProperty(ref _vermelho, value); }
        }

        private bool _verde;
        public bool Verde
        {
            get { return _verde; }
            set { SetProperty(ref _verde, value); }
        }

        private bool _amarelo;
        public bool Amarelo
        {
            get { return _amarelo; }
            set { SetProperty(ref _amarelo, value); }
        }

        private bool _azulEscuro;
        public bool AzulEscuro
        {
            get { return _azulEscuro; }
            set { SetProperty(ref _azulEscuro, value); }
        }

        /// <summary>
        /// Commands 1 to 5 select AzulEscuro, Vermelho, Amarelo, Verde and Azul, in that order.
        /// </summary>
        public Command SelectedChangeImagem1 { get; set; }

        public Command SelectedChangeImagem2 { get; set; }

        public Command SelectedChangeImagem3 { get; set; }

        public Command SelectedChangeImagem4 { get; set; }

        public Command SelectedChangeImagem5 { get; set; }

        private Agendamento _agendamento;
        public Agendamento Agendamento
        {
            get { return _agendamento; }
            set { SetProperty(ref _agendamento, value); }
        }
        private IAgendamentoRepository _agendamentoRepository;
        private IAgendamentoService _agendamentoService;
        private IDialogService _dialogService;
        private INavigationService _navigationService;
        private MascaraCampoHelper _mascara;

        private IConfiguracaoBase _configuracaoBase;

        /// <summary>
        /// When agendamento is null, a new Agendamento is built from data. Otherwise data is
        /// ignored and the given instance is edited in place.
        /// </summary>
        public AgendaAddViewModel(INavigationService navigationService, IDialogService dialogService, IAgendamentoService agendamentoService, IAgendamentoRepository agendamentoRepository, DateTime data, Agendamento agendamento = null)
        {
            SelectedChangeFechar = new Command(executeFechar);
            SalvarCommand = new Command(executeSalvar);
            _agendamentoService = agendamentoService;
            _agendamentoRepository = agendamentoRepository;
            _dialogService = dialogService;
            _navigationService = navigationService;
            _mascara = new MascaraCampoHelper();
            // Resolved from the container here; executeSalvar reads the user and device codes from
            // it.
            _configuracaoBase = BaseApp.IoC.Resolve<IConfiguracaoBase>();
            SelectedChangeImagem1 = new Command(executeImagem1);
            SelectedChangeImagem2 = new Command(executeImagem2);
            SelectedChangeImagem3 = new Command(executeImagem3);
            SelectedChangeImagem4 = new Command(executeImagem4);
            SelectedChangeImagem5 = new Command(executeImagem5);
            itemsRepeticoes = new ObservableCollection<Repeticoes>();
            itemsRepeticoes.Add(new Repeticoes() { Id = 1, Repeticao = TradutorModel.Current.EventoU });
            itemsRepeticoes.Add(new Repeticoes() { Id = 2, Repeticao = TradutorModel.Current.RepetirD });
            itemsRepeticoes.Add(new Repeticoes() { Id = 3, Repeticao = TradutorModel.Current.RepetirS });
            itemsRepeticoes.Add(new Repeticoes() { Id = 4, Repeticao = TradutorModel.Current.RepetirM });
            itemsRepeticoes.Add(new Repeticoes() { Id = 5, Repeticao = TradutorModel.Current.RepetirA });

            itemsTempo = new ObservableCollection<string>();
            itemsTempo.Add($"{TradutorModel.Current.TituloNotificacao} {TradutorModel.Current.NaHora}");
            // Adds 5, 10, ... 60, which is twelve entries after the "at the time" one.
            for (int i = 5; i <= 60; i += 5)
            {
                itemsTempo.Add($"{TradutorModel.Current.TituloNotificacao} {i} {TradutorModel.Current.MinutosAntes}");
            }

            if (agendamento == null)
            {
                Agendamento = new Agendamento();
                Agendamento.Azul = true;
                Azul = true;
                // New entries default to the first repetition option, Id 1.
                itemRepeticoes = itemsRepeticoes?.FirstOrDefault();
                Agendamento.Data = data;
                DataMinima = new DateTime(1900, 1, 1);
                // The time field starts at the time of day carried by data.
                Agendamento.Hora = Agendamento.Data.TimeOfDay;
                // Built with the same format as the first list entry, so the picker shows it as
                // selected.
                itemTempo = $"{TradutorModel.Current.TituloNotificacao} {TradutorModel.Current.NaHora}";
            }
            else
            {
                Agendamento = agendamento;
                // If no option has a matching Id, itemRepeticoes is null, and executeSalvar then
                // stores "0".
                itemRepeticoes = itemsRepeticoes?.Where(a => a.Id == (int)agendamento.RepeticoesEnum).FirstOrDefault();
                // Merges Hora into Data so the picker shows both. Example: a Data at midnight with
                // Hora 14:30:05 becomes the same day at 14:30:05.
                Agendamento.Data = new DateTime(agendamento.Data.Year, agendamento.Data.Month, agendamento.Data.Day, agendamento.Hora.Hours, agendamento.Hora.Minutes, agendamento.Hora.Seconds);
                DataMinima = new DateTime(1900, 1, 1);
                // Rebuilds the text in the list's format. A stored value that is not a multiple of
                // 5 from 5 to 60 gives text that matches no list entry.
                if (agendamento.MinAntesNotificao == 0)
                {
                    itemTempo = $"{TradutorModel.Current.TituloNotificacao} {TradutorModel.Current.NaHora}";
                }
                else
                {
                    itemTempo = $"{TradutorModel.Current.TituloNotificacao} {agendamento.MinAntesNotificao} {TradutorModel.Current.MinutosAntes}";
                }

                // If several flags were stored as true, the first one in this order wins. If none
                // is set, Azul is used and written back to the Agendamento.
                if (Agendamento.AzulEscuro)
                    AzulEscuro = true;
                else if (Agendamento.Vermelho)
                    Vermelho = true;
                else if (Agendamento.Amarelo)
                    Amarelo = true;
                else if (Agendamento.Verde)
                    Verde = true;
                else if (Agendamento.Azul)
                    Azul = true;
                else
                {
                    Agendamento.Azul = true;
                    Azul = true;
                }
            }
        }

        /// <summary>
        /// Each image command clears the other four flags, so the selection stays unique.
        /// </summary>
        private void executeImagem1()
        {
            Azul = false;
            Verde = false;
            Amarelo = false;
            Vermelho = false;
            AzulEscuro = true;
        }

        private void executeImagem2()
        {
            Azul = false;
            Verde = false;
            Amarelo = false;
            Vermelho = true;
            AzulEscuro = false;
        }

        private void executeImagem3()
        {
            Azul = false;
            Verde = false;
            Amarelo = true;
            Vermelho = false;
            AzulEscuro = false;
        }

        private void executeImagem4()
        {
            Azul = false;
            Verde = true;
            Amarelo = false;
            Vermelho = false;
            AzulEscuro = false;
        }

        private void executeImagem5()
        {
            Azul = true;
            Verde = false;
            Amarelo = false;
            Vermelho = false;
            AzulEscuro = false;
        }

        /// <summary>
        /// Runs as async void from the command, so every failure is caught here and shown as an
        /// alert instead of propagating.
        /// </summary>
        private async void executeSalvar()
        {
            try
            {
                // A null or empty title only shows an alert. Nothing is saved, but the finally
                // block still runs.
                if (Agendamento.Titulo == null || Agendamento.Titulo == "")
                {
                    await _dialogService.DisplayAlert(TradutorModel.Current.Atencao, $"{TradutorModel.Current.Entry}.", TradutorModel.Current.OK);
                }
                else
                {
                    await _dialogService.MostrarLoading();
                    // Recombines the date with the chosen hour and minute and drops the seconds.
                    // The reminder and notification times are based on this value.
                    Agendamento.Data = new DateTime(Agendamento.Data.Year, Agendamento.Data.Month, Agendamento.Data.Day, Agendamento.Hora.Hours, Agendamento.Hora.Minutes, 0);
                    // Compared with the exact text used for the first list entry.
                    if (itemTempo == $"{TradutorModel.Current.TituloNotificacao} {TradutorModel.Current.NaHora}")
                    {
                        Agendamento.MinAntesNotificao = 0;
                    }
                    else
                    {
                        // The minute value follows the notification title and a space, and is at
                        // most two characters long; Trim removes the trailing space left by
                        // one-digit values such as 5. It throws if the text is shorter or not
                        // numeric, and the catch below shows that message.
                        Agendamento.MinAntesNotificao = Convert.ToInt32(itemTempo.Substring(TradutorModel.Current.TituloNotificacao.Length + 1, 2).Trim());
                    }

                    Agendamento.IsVisivel = false;
                    Agendamento.Azul = Azul;
                    Agendamento.Verde = Verde;
                    Agendamento.Amarelo = Amarelo;
                    Agendamento.Vermelho = Vermelho;
                    Agendamento.AzulEscuro = AzulEscuro;
                    Agendamento.Situacao = "ATIVO";
                    Agendamento.CodigoDevice = _configuracaoBase.UsuarioModel.CodigoDevice;
                    Agendamento.Idioma = TradutorModel.Current.Culture.Name;
                    // Stores the selected option's Id as text, or "0" when nothing is selected.
                    Agendamento.Repeticoes = itemRepeticoes?.Id.ToString() ?? "0";
                    // An Id of 0 means the record is not yet stored locally.
                    if (Agendamento.Id == 0)
                    {
                        // The remote insert runs before the local one, so the Codigo it returns is
                        // part of what gets stored locally. Without a user or device code, only
                        // the local copy is made.
                        if ((_configuracaoBase.UsuarioModel.Codigo > 0 ||
                            _configuracaoBase.UsuarioModel.CodigoDevice > 0))
                        {
                            Agendamento.CodigoUsuario = _configuracaoBase.UsuarioModel.Codigo;
                            Agendamento.Codigo = await _agendamentoService.Insert(Agendamento);
                        }
                        _agendamentoRepository.Inserir(Agendamento);

                    }
                    else
                    {
                        // For existing records, the local update runs first. The remote update
                        // then follows only when a user or device code exists.
                        _agendamentoRepository.Update(Agendamento);
                        if ((_configuracaoBase.UsuarioModel.Codigo > 0 ||
                            _configuracaoBase.UsuarioModel.CodigoDevice > 0))
                        {
                            Agendamento.CodigoUsuario = _configuracaoBase.UsuarioModel.Codigo;
                            await _agendamentoService.Update(Agendamento);

                        }

                    }
                    // Runs after the record is stored, and uses Agendamento.Id as the notification
                    // id.
                    AgendarNotificacao(Agendamento);
                    await _navigationService.PopToRootAsync();
                    // The sender is a new AgendaSemanaPage instance, so it reaches subscribers of
                    // "AtualizarDados" that filter on that sender type.
                    MessagingCenter.Send(new AgendaSemanaPage(), "AtualizarDados");
                }
            }
            catch (Exception ex)
            {
                await _dialogService.DisplayAlert(TradutorModel.Current.Atencao, ex.Message, TradutorModel.Current.OK);
            }
            finally
            {
                // Runs on every path, including the empty-title and exception paths.
                await _dialogService.RemoverLoading();
                await _dialogService.MostrarAnuncioIntential();
            }

        }

        /// <summary>
        /// Closes only this page, while a successful save pops back to the root.
        /// </summary>
        private async void executeFechar()
        {
            await _navigationService.PopAsync();
        }

        /// <summary>
        /// Replaces any notification already scheduled under the same id, then schedules a new one
        /// when the rule below allows it.
        /// </summary>
        public void AgendarNotificacao(Agendamento agendamento)
        {
            // Cancelling first keeps an edited entry from firing both its old and its new
            // notification.
            _dialogService.CancelarNotificacao(agendamento.Id);

            // Example: Data 14:30 with MinAntesNotificao 15 gives a notification time of 14:15.
            var dataNotificacao = agendamento.Data.AddMinutes(-agendamento.MinAntesNotificao);

            // A one-time event is scheduled only if its notification time is no more than a minute
            // in the past. Repeating events are always scheduled.
            if (dataNotificacao.AddMinutes(1) >= DateTime.Now || agendamento.RepeticoesEnum != RepetirEnum.EventoU)
            {
                TipoNotificacao tipoNotificacao;
                var titulo = _mascara.GetTituloPrimeiraLetraMaiusculo(agendamento.Titulo);
                var mensagem = "";
                // Maps each repetition option to its notification type. An unknown value falls
                // back to Normal.
                if (agendamento.RepeticoesEnum == RepetirEnum.EventoU)
                    tipoNotificacao = TipoNotificacao.Normal;
                else if (agendamento.RepeticoesEnum == RepetirEnum.RepetirD)
                    tipoNotificacao = TipoNotificacao.Repetir;
                else if (agendamento.RepeticoesEnum == RepetirEnum.RepetirS)
                    tipoNotificacao = TipoNotificacao.RepetirSemanalmente;
                else if (agendamento.RepeticoesEnum == RepetirEnum.RepetirM)
                    tipoNotificacao = TipoNotificacao.RepetirMensalmente;
                else if (agendamento.RepeticoesEnum == RepetirEnum.RepetirA)
                    tipoNotificacao = TipoNotificacao.RepetirAnualmente;
                else
                    tipoNotificacao = TipoNotificacao.Normal;
                // Zero minutes produces the "time for" text; otherwise the message names how many
                // minutes remain.
                if (agendamento.MinAntesNotificao == 0)
                {
                    mensagem = $"{TradutorModel.Current.HoraDe} {agendamento.Titulo}.";
                }
                else
                {
                    mensagem = $"{TradutorModel.Current.Faltam} {agendamento.MinAntesNotificao} {TradutorModel.Current.Minutospara} {agendamento.Titulo}.";
                }

                // The notification id equals agendamento.Id, which is what lets the cancel call at
                // the start of this method find it later.
                var notificacaoModel = new NotificacaoModel()
                {
                    Id = agendamento.Id,
                    Titulo = titulo,
                    Texto = mensagem,
                    Data = dataNotificacao,
                    Tipo = tipoNotificacao,
                };

                _dialogService.EnviarNotificacao(notificacaoModel);
            }
        }
    }

    /// <summary>
    /// A repetition picker item pairing an Id with its localized label.
    /// </summary>
    internal class Repeticoes
    {
        public int Id { get; set; }
        public string Repeticao { get; set; }

        public Repeticoes()
        {
        }
    }
}
