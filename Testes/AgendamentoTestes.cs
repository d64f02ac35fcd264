/*
 * End-to-end tests that drive the appointment screens through their controls. Each test checks the
 * results in the local repository, in the JSON the server stores, in the scheduled reminders and
 * in the week grid. A test starts from a new login or an opened week and taps or types as a user
 * would. It then waits on visible state, because saving and loading finish asynchronously. Helpers
 * here find list rows and their buttons. They also count list reloads through the view model's
 * PropertyChanged, so a filter check never reads an old list.
 */
using Aplicativo.Models;
using Aplicativo.Models.Enums;
using Aplicativo.Repository.Interfaces;
using Aplicativo.View;
using Aplicativo.ViewModels;
using Base.BaseApp;
using Base.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Telefone;
using Xamarin.Forms;
using Xunit;
using T = Aplicativo.Tradutor.TradutorModel;

namespace Testes
{
    public class AgendamentoTestes : TesteSemana
    {
        public AgendamentoTestes(ServidorStandIn servidor) : base(servidor) { }

        /// <summary>
        /// Read on each use from the configuration's current user, so it always reflects the
        /// account the test just created.
        /// </summary>
        static int CodigoUsuario => IoC.Resolve<IConfiguracaoBase>().UsuarioModel.Codigo;

        /// <summary>
        /// Raw text the server returns for that user's appointments. Tests search it for JSON
        /// fragments instead of parsing it.
        /// </summary>
        string AgendamentosNoServidor(int codigoUsuario) => Servidor.Get($"Agendamento/{codigoUsuario}");

        /// <summary>
        /// Uses the first Frame the filter accepts and casts its first gesture recognizer to a tap
        /// recognizer. A frame whose first recognizer is of another kind throws.
        /// </summary>
        static void TocarCor(Func<Frame, bool> filtro)
        {
            var cor = Controle(filtro);
            ((TapGestureRecognizer)cor.GestureRecognizers[0]).SendTapped(cor);
        }

        static ListView ListaDeAgendamentos => Controle<ListView>();

        /// <summary>
        /// The view of the templated cell at that index; the cast to Grid depends on the row
        /// template's root element.
        /// </summary>
        static Grid CelulaDaLista(int indice) => (Grid)((ViewCell)((ITemplatedItemsView<Cell>)ListaDeAgendamentos).TemplatedItems[indice]).View;

        /// <summary>
        /// Tells the ListView that the row at that index was tapped, the same path a user's tap
        /// takes.
        /// </summary>
        static void TocarItem(int indice) => ListaDeAgendamentos.NotifyRowTapped(indice, null);

        /// <summary>
        /// Searches for the button only inside that row, so buttons with the same label in other
        /// rows are not hit.
        /// </summary>
        static void TocarBotaoDoItem(int indice, string texto)
            => ((IButtonController)Controle<Button>(b => b.Text == texto, CelulaDaLista(indice))).SendClicked();

        static AgendamentoViewModel ListaVM => (AgendamentoViewModel)Pagina.BindingContext;

        [Fact]
        public void Adicionar_GuardaLocalENoServidorAgendaOLembreteEPintaASemana()
        {
            EntrarComNovaConta();
            EsperarSemanaCarregada();
            var dia = SemanaMostrada.Dia5.Date;
            Tocar("+");
            EsperarPagina<AgendaAddPage>();

            // Saving with an empty title raises the title alert first. Answering it leaves the add
            // page open for the real input.
            Tocar(T.Current.BotaoSalvar);
            Assert.Equal($"{T.Current.Entry}.", UltimoAlerta());
            TelefoneStandIn.ResponderAlerta(true);

            Digitar(T.Current.Entry, "academia");
            Controle<DatePicker>().Date = dia;
            Controle<TimePicker>().Time = new TimeSpan(14, 30, 0);
            // Index 3 of itemsTempo is the 15-minute reminder checked below. Index 2 of the other
            // picker is the weekly repeat.
            Controle<Picker>(p => p.ItemsSource == ((AgendaAddViewModel)Pagina.BindingContext).itemsTempo).SelectedIndex = 3;
            Controle<Picker>(p => p.ItemDisplayBinding != null).SelectedIndex = 2;
            TocarCor(f => f.BackgroundColor == Color.FromHex(Cores.Current.CorVerde));
            Tocar(T.Current.BotaoSalvar);

            EsperarPagina<AgendaSemanaPage>();
            var salvo = Assert.Single(Repositorio.GetList());
            Assert.Equal(("academia", dia.AddHours(14).AddMinutes(30), 15, RepetirEnum.RepetirS), (salvo.Titulo, salvo.Data, salvo.MinAntesNotificao, salvo.RepeticoesEnum));
            Assert.True(salvo.Verde && !salvo.Azul);
            Assert.True(salvo.Codigo > 0);
            Assert.Contains($"\"Codigo\":{salvo.Codigo},", AgendamentosNoServidor(CodigoUsuario));
            // The reminder fires MinAntesNotificao minutes early: 14:30 minus 15 minutes gives
            // 14:15 on the same day.
            var lembrete = Notificacoes.Agendadas[salvo.Id];
            Assert.Equal((dia.AddHours(14).AddMinutes(15), TipoNotificacao.RepetirSemanalmente), (lembrete.Data, lembrete.Tipo));
            // Hour 14 in the fifth day column, which is Dia5, the day chosen above.
            Esperar(() => TituloCelula(14, 5) == "academia");
            Assert.Equal(Color.FromHex(Cores.Current.CorVerde), Celula(14, 5).BackgroundColor);
        }

        /// <summary>
        /// Opens the list in filter mode and waits for its two first loads, today's: the view
        /// model's and the one its filter picker starts when bound.
        /// </summary>
        void AbrirEventos()
        {
            TocarMenu(T.Current.Eventos);
            EsperarPagina<AgendamentoPage>();
            EsperarCargas(2, () => { });
        }

        /// <summary>Picks a filter and waits for the list it loads.</summary>
        static void Filtrar(string filtro) => EsperarCargas(1, () => Controle<Picker>().SelectedItem = filtro);

        /// <summary>Runs the action and waits for that many new lists.</summary>
        static void EsperarCargas(int quantas, Action acao)
        {
            // The view model is captured once, so the handler is removed from the same object it
            // was added to.
            var lista = ListaVM;
            var cargas = 0;
            // Each replacement of lstAgendamento counts as one load.
            System.ComponentModel.PropertyChangedEventHandler contar = (s, e) => { if (e.PropertyName == nameof(lista.lstAgendamento)) cargas++; };
            lista.PropertyChanged += contar;
            acao();
            Esperar(() => cargas == quantas);
            lista.PropertyChanged -= contar;
        }

        [Fact]
        public void Editar_PelaListaAtualizaLocalENoServidor()
        {
            EntrarComNovaConta();
            // Only the time of day is entered below; the date picker keeps its initial value.
            var hoje = DateTime.Today.AddHours(20);
            Tocar("+");
            EsperarPagina<AgendaAddPage>();
            Digitar(T.Current.Entry, "jantar");
            Controle<TimePicker>().Time = hoje.TimeOfDay;
            Tocar(T.Current.BotaoSalvar);
            EsperarPagina<AgendaSemanaPage>();
            // The server code is kept to show that editing updates this same record instead of
            // adding a new one.
            var codigo = Repositorio.GetList().Single().Codigo;

            AbrirEventos();
            TocarItem(0);
            // The Edit button sits in the row's expanded part, so the row is tapped first to show
            // it.
            TocarBotaoDoItem(0, T.Current.BotaoEditar);
            EsperarPagina<AgendaAddPage>();
            Assert.Equal("jantar", Controle<Entry>().Text);
            Digitar(T.Current.Entry, "jantar fora");
            Tocar(T.Current.BotaoSalvar);

            EsperarPagina<AgendaSemanaPage>();
            var editado = Repositorio.GetList().Single();
            Assert.Equal(("jantar fora", codigo), (editado.Titulo, editado.Codigo));
            Assert.Contains("jantar fora", AgendamentosNoServidor(CodigoUsuario));
        }

        [Fact]
        public void Lista_SeteFiltrosEExpandirRecolher()
        {
            AbrirSemana();
            var hoje = DateTime.Today.AddHours(8);
            // Yesterday, today, tomorrow, five days ahead, next month and three months back, each
            // at 08:00. Each is titled by its date, so the expected titles sort the same way the
            // list's titles do.
            var datas = new[] { hoje.AddDays(-1), hoje, hoje.AddDays(1), hoje.AddDays(5), hoje.AddMonths(1), hoje.AddMonths(-3) };
            foreach (var data in datas)
                Repositorio.Inserir(Agendamento(data.ToString("yyyy-MM-dd"), data));
            // Expected titles for one filter, sorted so that the comparison ignores list order.
            string[] Esperados(Func<DateTime, bool> filtro) => datas.Where(filtro).Select(d => d.ToString("yyyy-MM-dd")).OrderBy(t => t).ToArray();

            AbrirEventos();
            Assert.True(ListaVM.IsVisible);
            // In filter mode the list page ends with no toolbar items; this wait confirms that
            // mode before the picker is checked.
            Esperar(() => Pagina.ToolbarItems.Count == 0);
            // Order matters here: the picker's items must equal these keys in this same sequence.
            var filtros = new Dictionary<string, string[]>
            {
                [T.Current.Ontem] = Esperados(d => d.Date == hoje.Date.AddDays(-1)),
                [T.Current.Hoje] = Esperados(d => d.Date == hoje.Date),
                [T.Current.Amanha] = Esperados(d => d.Date == hoje.Date.AddDays(1)),
                [T.Current.Proximos7Dias] = Esperados(d => d.Date >= hoje.Date && d.Date <= hoje.Date.AddDays(7)),
                [T.Current.EsteMes] = Esperados(d => d.Month == hoje.Month),
                [T.Current.ProximoMes] = Esperados(d => d.Month == hoje.AddMonths(1).Month),
                [T.Current.Tudo] = Esperados(d => true),
            };
            Assert.Equal(filtros.Keys, Controle<Picker>().ItemsSource.Cast<string>());
            foreach (var filtro in filtros)
            {
                Filtrar(filtro.Key);
                Assert.Equal(filtro.Value, ListaVM.lstAgendamento.Select(a => a.Titulo).OrderBy(t => t));
            }

            // Tapping row 1 expands that row alone; tapping it again collapses every row.
            TocarItem(1);
            Assert.Equal(new[] { false, true }, ListaVM.lstAgendamento.Take(2).Select(a => a.IsVisivel));
            Assert.True(Controle<Button>(b => b.Text == T.Current.BotaoExcluir, CelulaDaLista(1)).IsVisible);
            TocarItem(1);
            Assert.All(ListaVM.lstAgendamento, a => Assert.False(a.IsVisivel));
        }

        [Fact]
        public void Excluir_DepoisDeConfirmarMarcaExcluidoNoServidorCancelaOLembreteEFechaALista()
        {
            EntrarComNovaConta();
            Tocar("+");
            EsperarPagina<AgendaAddPage>();
            Digitar(T.Current.Entry, "consulta");
            // Set for tomorrow, so the Amanha filter shows it on its own.
            Controle<DatePicker>().Date = DateTime.Today.AddDays(1);
            Tocar(T.Current.BotaoSalvar);
            EsperarPagina<AgendaSemanaPage>();
            var id = Repositorio.GetList().Single().Id;
            // Saving schedules a reminder keyed by the record's local Id.
            Assert.True(Notificacoes.Agendadas.ContainsKey(id));

            AbrirEventos();
            Filtrar(T.Current.Amanha);
            Assert.Equal("consulta", Assert.Single(ListaVM.lstAgendamento).Titulo);
            TocarItem(0);
            TocarBotaoDoItem(0, T.Current.BotaoExcluir);
            Assert.Equal(T.Current.MsgExcluirEvento, UltimoAlerta());
            // Declining the confirmation leaves the record in place.
            TelefoneStandIn.ResponderAlerta(false);
            Assert.Single(Repositorio.GetList());

            TocarBotaoDoItem(0, T.Current.BotaoExcluir);
            TelefoneStandIn.ResponderAlerta(true);

            EsperarPagina<AgendaSemanaPage>();
            Assert.Empty(Repositorio.GetList());
            // Deletion only marks the record. GetList hides it, while GetListAll still returns it
            // with Situacao set to EXCLUIDO.
            Assert.Equal("EXCLUIDO", Repositorio.GetListAll().Single().Situacao);
            Assert.Contains("\"Situacao\":\"EXCLUIDO\"", AgendamentosNoServidor(CodigoUsuario));
            Assert.False(Notificacoes.Agendadas.ContainsKey(id));

            // In an hour's list, deleting one appointment keeps the hour's repeating one listed.
            var dia = SemanaMostrada.Dia3.Date;
            // Starts a week earlier and repeats daily, so it also falls on dia at 11:00.
            Repositorio.Inserir(Agendamento("remedio", dia.AddDays(-7).AddHours(11), RepetirEnum.RepetirD));
            Repositorio.Inserir(Agendamento("exame", dia.AddHours(11)));
            // Restarting the app makes the week load the two rows that were inserted directly into
            // the repository.
            IniciarApp();
            EsperarSemanaCarregada();
            TocarCelula(11, 3);
            EsperarPagina<AgendamentoPage>();
            Esperar(() => ListaVM.lstAgendamento.Count == 2);
            TocarItem(0);
            TocarBotaoDoItem(0, T.Current.BotaoExcluir);
            TelefoneStandIn.ResponderAlerta(true);
            // Also waits for the loading dialog to close, so the count is read after the reload.
            Esperar(() => !Dialogo.Carregando && ListaVM.lstAgendamento.Count == 1);
            Assert.Equal("remedio", ListaVM.lstAgendamento[0].Titulo);
        }

        [Fact]
        public void Sincronizar_EnviaEmLoteEGuardaOsCodigosDoServidor()
        {
            EntrarComNovaConta();
            var codigoUsuario = CodigoUsuario;
            var hoje = DateTime.Today.AddHours(9);
            var semCodigo1 = Agendamento("sem codigo 1", hoje);
            var semCodigo2 = Agendamento("sem codigo 2", hoje.AddDays(1));
            var soLocal = Agendamento("so local", hoje);
            // Only these two rows get the logged-in user's code and no server code. The third row
            // never gets the user code and must stay local only.
            foreach (var agendamento in new[] { semCodigo1, semCodigo2 })
                agendamento.CodigoUsuario = codigoUsuario;
            Repositorio.Inserir(soLocal);
            Repositorio.Inserir(semCodigo1);
            Repositorio.Inserir(semCodigo2);

            TocarMenu(T.Current.Sincronizar);

            EsperarToast(T.Current.Sincronizacao);
            // The toast alone does not prove the codes were stored, so this waits for them as
            // well.
            Esperar(() => Repositorio.GetListAll().Count(a => a.Codigo > 0) == 2);
            var locais = Repositorio.GetListAll().ToDictionary(a => a.Titulo);
            Assert.Equal(0, locais["so local"].Codigo);
            // Different codes show that each row got its own server record.
            Assert.NotEqual(locais["sem codigo 1"].Codigo, locais["sem codigo 2"].Codigo);
            var servidor = AgendamentosNoServidor(codigoUsuario);
            Assert.Contains($"\"Codigo\":{locais["sem codigo 1"].Codigo},\"CodigoUsuario\":{codigoUsuario},\"Titulo\":\"sem codigo 1\"", servidor);
            Assert.DoesNotContain("so local", servidor);

            // Clearing the old toasts means the next wait only sees the toast from
            // pull-to-refresh.
            Dialogo.Toasts.Clear();
            // Sets IsRefreshing as the control would before raising Refreshing. The test then
            // waits for the app to turn it off.
            Lista.IsRefreshing = true;
            ((IListViewController)Lista).SendRefreshing();
            EsperarToast(T.Current.Sincronizacao);
            Esperar(() => !Lista.IsRefreshing);
        }

        [Fact]
        public void Sair_ConfirmandoEnviaExcluidosLimpaOLocalInativaODeviceEVoltaAoLogin()
        {
            AbrirSemana();
            // The device code is set in the background, so the test waits for it before using it.
            Esperar(() => IoC.Resolve<IConfiguracaoBase>().UsuarioModel.CodigoDevice > 0);
            var codigoDevice = IoC.Resolve<IConfiguracaoBase>().UsuarioModel.CodigoDevice;
            var agendamento = Agendamento("do device " + codigoDevice, DateTime.Today.AddHours(9));
            agendamento.CodigoDevice = codigoDevice;
            Repositorio.Inserir(agendamento);

            TocarMenu(T.Current.Sair);
            Assert.Equal(T.Current.DesejaRealmenteSair, UltimoAlerta());
            // Answering no keeps the week page open.
            TelefoneStandIn.ResponderAlerta(false);
            Assert.IsType<AgendaSemanaPage>(Pagina);

            TocarMenu(T.Current.Sair);
            TelefoneStandIn.ResponderAlerta(true);

            EsperarPagina<Aplicativo.Login.View.LoginPage>();
            // Confirming clears every local row and the user. The device's appointment reaches the
            // server as EXCLUIDO and is found under user 0, because it was never given a user
            // code.
            Assert.Empty(Repositorio.GetListAll());
            Assert.Null(IoC.Resolve<IConfiguracaoBase>().UsuarioModel);
            Assert.Contains($"\"Situacao\":\"EXCLUIDO\",\"CodigoDevice\":{codigoDevice}", AgendamentosNoServidor(0));
            Assert.Contains(Servidor.Saida, l => l.StartsWith($"[device] {codigoDevice} INATIVO"));
        }

        [Fact]
        public void AvalieNos_AbreOEnderecoDaLojaPelaPlataforma()
        {
            AbrirSemana();
            TocarMenu(T.Current.AvalieNos);
            // Only the host is checked, so the rest of the store address may vary.
            Assert.Contains(TelefoneStandIn.EnderecosAbertos, u => u.Host == "play.google.com");
        }
    }
}
