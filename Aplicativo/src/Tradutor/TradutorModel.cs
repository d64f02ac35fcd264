/*
 * Supplies every user-visible string in Portuguese or English through read-only properties, all
 * chosen by one flag set in the constructor. Screens bind to the shared Current instance, so their
 * labels follow the language the device had when the type first loaded. Culture is set together
 * with the flag, so code that formats dates or reads weekday names works in the same language as
 * the texts.
 */
using System;

namespace Aplicativo.Tradutor
{
    /// <summary>
    /// A separate instance can be built for a given culture without touching Current. The flag
    /// never changes after construction, so each property always returns the same text.
    /// </summary>
    public class TradutorModel
    {   
        /// <summary>
        /// Shared instance built once at type load from the device UI language; later language
        /// changes are not picked up by this instance.
        /// </summary>
        public static TradutorModel Current = new TradutorModel();
        /// <summary>
        /// True only when the chosen language is Portuguese; every text property below keys off
        /// this single flag, so any other language gets English.
        /// </summary>
        private bool _pt { get; set; }
        /// <summary>
        /// This is a public field rather than a property. Assigning it later changes formatting
        /// only, because the texts depend on _pt alone.
        /// </summary>
        public System.Globalization.CultureInfo Culture;

        /// <summary>
        /// With no culture, the device UI language decides: "pt" selects Portuguese and anything
        /// else English. A passed culture is kept as given.
        /// </summary>
        public TradutorModel(System.Globalization.CultureInfo culture = null)
        {
            // Null is the only case that reads the device language; an explicit culture skips that
            // step entirely.
            if(culture == null)
            {
                // TwoLetterISOLanguageName drops the region, so pt-BR and pt-PT both give "pt".
                String idioma = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                _pt = idioma == "pt";
                // The neutral cultures "pt" and "en" replace the device culture. A device set to
                // fr-FR therefore gets English texts and the "en" culture, not fr-FR.
                Culture = _pt ? new System.Globalization.CultureInfo("pt") : new System.Globalization.CultureInfo("en");
            }else
            {
                // Unlike the device path, a non-Portuguese culture such as fr-FR is stored
                // unchanged, even though the texts fall back to English.
                Culture = culture;
                // Compares the language, so a regional culture such as "pt-BR" yields Portuguese.
                _pt = Culture.TwoLetterISOLanguageName == "pt";
            }
        }
        /// <summary>
        /// Properties are computed on each read and raise no change notifications. A bound label
        /// keeps whatever value it read when its binding was applied.
        /// </summary>
        public string TituloVersiculosBiblicos { get { return _pt ? "Versículos Bíblicos" : "Bible Verses"; } }
        public string Versao { get { return _pt ? "Versão 1.0" : "Version 1.0"; } }
        /// <summary>
        /// Amanha, Hoje, Ontem, Proximos7Dias, EsteMes, ProximoMes and Tudo are also the choices of
        /// the list filter picker. The picker's items and the filter matching both use these
        /// strings.
        /// </summary>
        public string Amanha { get { return _pt ? "Amanhã" : "Tomorrow"; } }
        public string BotaoCancelar { get { return _pt ? "Cancelar" : "Cancel"; } }
        public string BotaoEditar { get { return _pt ? "Editar" : "Edit"; } }
        public string BotaoExcluir { get { return _pt ? "Excluir" : "Delete"; } }
        public string BotaoSalvar { get { return _pt ? "Salvar" : "Save"; } }
        public string Dia { get { return _pt ? "Dia" : "Day"; } }
        public string TituloExcluir { get { return _pt ? "Excluir" : "Delete"; } }
        /// <summary>
        /// Placeholder of the title field. Saving with an empty title shows this same text followed
        /// by a period as the alert.
        /// </summary>
        public string Entry { get { return _pt ? "Digite um título" : "Enter a title"; } }
        public string EsteMes { get { return _pt ? "Este mês" : "This month"; } }
        public string EventoU { get { return _pt ? "Evento único" : "Single event"; } }
        public string Faltam { get { return _pt ? "Faltam" : "Missing"; } }
        public string Hoje { get { return _pt ? "Hoje" : "Today"; } }
        public string LabelEventos { get { return _pt ? "EVENTOS" : "EVENTS"; } }
        public string Mes { get { return _pt ? "Mês" : "Month"; } }
        public string NaHora { get { return _pt ? "na hora" : "just in time"; } }
        public string HoraDe { get { return _pt ? "Hora de" : "Time to"; } }
        /// <summary>
        /// Lowercase fragments meant to sit next to a number, as in "15 minutos antes".
        /// </summary>
        public string MinutosAntes { get { return _pt ? "minutos antes" : "minutes before"; } }
        public string Minutospara { get { return _pt ? "minutos para" : "minutes to"; } }
        /// <summary>
        /// Confirmation text shown before a delete; the delete goes ahead only on a yes answer.
        /// </summary>
        public string MsgExcluirEvento { get { return _pt ? "Excluir este evento?" : "Delete this event?"; } }
        public string NenhumEvento { get { return _pt ? "Não há nenhum evento hoje" : "There are no events today"; } }
        public string Ontem { get { return _pt ? "Ontem" : "Yesterday"; } }
        public string ProximoMes { get { return _pt ? "Próximo mês" : "Next month"; } }
        public string Proximos7Dias { get { return _pt ? "Próximos 7 dias" : "Next 7 days"; } }
        /// <summary>
        /// The five repeat labels are also the values stored in Agendamento.Repeticoes and matched
        /// back in both languages, so changing either wording stops older records from being
        /// recognised.
        /// </summary>
        public string RepetirA { get { return _pt ? "Repetir anualmente" : "Repeat annually"; } }
        public string RepetirD { get { return _pt ? "Repetir diariamente" : "Repeat daily"; } }
        public string RepetirM { get { return _pt ? "Repetir mensalmente" : "Repeat monthly"; } }
        public string RepetirS { get { return _pt ? "Repetir semanalmente" : "Repeat weekly"; } }
        public string Semana { get { return _pt ? "Semana" : "Week"; } }
        /// <summary>
        /// Toast shown when a sync finishes, whether it started from the menu or from
        /// pull-to-refresh.
        /// </summary>
        public string Sincronizacao { get { return _pt ? "Sincronização concluída" : "Sync complete"; } }
        public string TituloNotificacao { get { return _pt ? "Notificação" : "Notification"; } }
        public string Tudo { get { return _pt ? "Tudo" : "All"; } }
        /// <summary>
        /// Email, OK and Url read the same in both languages; both branches return one string.
        /// </summary>
        public string Email { get { return _pt ? "Email" : "Email"; } }
        public string Senha { get { return _pt ? "Senha" : "Password"; } }
        public string Entrar { get { return _pt ? "Entrar" : "Log in"; } }
        public string CriarNovaConta { get { return _pt ? "Criar nova conta" : "Create new account"; } }
        public string Pular { get { return _pt ? "Pular" : "Jump"; } }
        public string Nome { get { return _pt ? "Nome" : "Name"; } }
        public string ConfirmarSenha { get { return _pt ? "Confirmar senha" : "Confirm password"; } }
        public string InscreverSe { get { return _pt ? "Inscrever-se" : "Sign up"; } }
        public string NovoEvento { get { return _pt ? "Novo evento" : "New event"; } }
        public string Eventos { get { return _pt ? "Eventos" : "Events"; } }
        public string Sincronizar { get { return _pt ? "Sincronizar" : "Synchronize"; } }
        public string AvalieNos { get { return _pt ? "Avalie-nos" : "Rate us"; } }
        public string Sair { get { return _pt ? "Sair" : "Exit"; } }
        /// <summary>
        /// Confirmation text asked before logging out.
        /// </summary>
        public string DesejaRealmenteSair { get { return _pt ? "Deseja realmente sair?" : "Do you really want to leave?"; } }
        public string Sim { get { return _pt ? "Sim" : "Yes"; } }
        public string Nao { get { return _pt ? "Não" : "No"; } }
        public string VerifiqueOsCampos { get { return _pt ? "Verifique os campos" : "Check the fields"; } }
        public string UsuarioJaExistente { get { return _pt ? "Usuário já existente." : "User already exist."; } }
        public string Atencao { get { return _pt ? "Atenção" : "Warning"; } }
        public string OK { get { return _pt ? "OK" : "OK"; } }
        public string FavorPreencherOEmailCorretamente { get { return _pt ? "Favor preencher o email corretamente." : "Please fill in the email correctly."; } }
        public string AConfirmacaoDeSenhaNaoConfere { get { return _pt ? "A confirmação de senha não confere." : "Password confirmation does not match."; } }
        /// <summary>
        /// The number 06 is written into the message itself, so changing the minimum length
        /// elsewhere leaves this text still saying six.
        /// </summary>
        public string ASenhaDeveConterNoMinimo06Caracteres { get { return _pt ? "A senha deve conter no mínimo 06 caracteres." : "The password must contain at least 06 characters."; } }
        public string FavorPreencherASenhaCorretamente { get { return _pt ? "Favor preencher a senha corretamente." : "Please fill in the password correctly."; } }
        public string UsuarioOuSenhaInvalida { get { return _pt ? "Usuário ou senha inválida." : "Invalid username or password."; } }
        public string UrlIptv { get { return _pt ? "Url" : "Url"; } }
        public string PesquisarCanais { get { return _pt ? "Pesquisar canais" : "Search placements"; } }
        /// <summary>
        /// The identifier contains an accented letter, which C# allows; bindings must spell
        /// "Versículos" exactly.
        /// </summary>
        public string Versículos { get { return _pt ? "Versículos" : "Verses"; } }
        public string Favoritos { get { return _pt ? "Favoritos" : "Favorites"; } }
        public string Compartilhar { get { return _pt ? "Compartilhar" : "Share"; } }
        public string VersiculoDoDia { get { return _pt ? "Versículo do dia" : "Verse of the day"; } }
        public string Mais { get { return _pt ? "Mais" : "More"; } }
        public string Copiado { get { return _pt ? "Copiado para a área de transferência" : "Copied to clipboard"; } }        
        /// <summary>
        /// Short weekday names for headers; the repository matches weekdays through Culture instead
        /// of these strings.
        /// </summary>
        public string Dom { get { return _pt ? "dom" : "sun"; } }
        public string Seg { get { return _pt ? "seg" : "mon"; } }
        public string Ter { get { return _pt ? "ter" : "tue"; } }
        public string Qua { get { return _pt ? "qua" : "wed"; } }
        public string Qui { get { return _pt ? "qui" : "thu"; } }
        public string Sex { get { return _pt ? "sex" : "fri"; } }
        public string Sab { get { return _pt ? "sáb" : "sat"; } }
        public string RemoverAnuncios { get { return _pt ? "Remover anúncios" : "Remove ads"; } }
        /// <summary>
        /// This text ends mid-sentence, with no question mark.
        /// </summary>
        public string Oferecer { get { return _pt ? "Você poderia me oferecer" : "Could you offer me"; } }
        public string AnunciosRemovido { get { return _pt ? "Anúncios removido." : "Ads removed."; } }
        public string Obrigado { get { return _pt ? "Obrigado!" : "Thanks!"; } }
        /// <summary>
        /// Shown while an ad loads; the trailing dots are part of the text.
        /// </summary>
        public string LoadingDisplayText { get { return  _pt ? "Carregando anúncio..." : "Loading ad..."; } }
    }
}
