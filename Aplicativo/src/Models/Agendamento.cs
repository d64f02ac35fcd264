/*
 * Represents one scheduled entry that is stored in the SQLite table Agendamento, serialized with
 * Newtonsoft.Json, and bound as a view model through BaseViewModel. The stored fields hold the
 * date, time, reminder minutes, repeat rule text, five color flags and status. The members marked
 * with both ignore attributes are either computed for display from those fields and the
 * translator's current texts, or hold commands assigned from outside.
 */
using Aplicativo.Models.Enums;
using Aplicativo.Tradutor;
using Base.ViewModels.Base;
using Newtonsoft.Json;
using SQLite;
using System;
using Xamarin.Forms;

namespace Aplicativo.Models
{
    [Table("Agendamento")]
    public class Agendamento : BaseViewModel
    {
        /// <summary>
        /// Only Titulo, Data and Hora go through SetProperty; the other properties are plain
        /// auto-properties.
        /// </summary>
        private string _titulo;
        private DateTime _data;
        private TimeSpan _hora;
        private RepetirEnum _repeticoesEnum;
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int Codigo { get; set; }
        public int CodigoUsuario { get; set; }
        public string Titulo
        {
            get => _titulo;
            set => SetProperty(ref _titulo, value);
        }
        public DateTime Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }
        public TimeSpan Hora
        {
            get => _hora;
            set => SetProperty(ref _hora, value);
        }
        public int MinAntesNotificao { get; set; }
        public string Repeticoes { get; set; }
        public bool IsVisivel { get; set; }
        public bool Azul { get; set; }
        public bool Vermelho { get; set; }
        public bool Verde { get; set; }
        public bool Amarelo { get; set; }
        public bool AzulEscuro { get; set; }
        public string Situacao { get; set; }
        public int CodigoDevice { get; set; }
        public string Idioma { get; set; }        
        [Newtonsoft.Json.JsonIgnore]
        public RepetirEnum RepeticoesEnum
        {
            get
            {
                // Repeticoes may hold a translated label or a number. A matched label is rewritten
                // to the enum's integer text, so reading this property changes Repeticoes on the
                // object. For example, the English daily label becomes the number of RepetirD, and
                // the next read parses that number back.
                _repeticoesEnum = GetRepeticoesEnum(Repeticoes);
                if (_repeticoesEnum != RepetirEnum.Vazio)
                {
                    Repeticoes = ((int)_repeticoesEnum).ToString();
                }else
                {
                    int number;
                    bool result = Int32.TryParse(Repeticoes, out number);
                    // Only a positive integer string is parsed, and Enum.Parse accepts a number
                    // even when no member is named for it. Zero, negative or non-numeric text
                    // leaves the Vazio result.
                    if (result && number > 0)
                        _repeticoesEnum = (RepetirEnum)Enum.Parse(typeof(RepetirEnum), Repeticoes);
                }
                return _repeticoesEnum;
            }
        }
        [SQLite.Ignore]
        [Newtonsoft.Json.JsonIgnore]
        public string Fundo { get
            {
                // The first flag set wins, in the order Azul, Vermelho, Verde, Amarelo,
                // AzulEscuro, so if Verde and Amarelo are both set the result is the green color.
                // With no flag set it falls back to the blue color.
                return Azul? Cores.Current.CorAzul : Vermelho? Cores.Current.CorVermelho : Verde ? Cores.Current.CorVerde:
                    Amarelo ? Cores.Current.CorAmarelo : AzulEscuro? Cores.Current.CorAzulEscuro: Cores.Current.CorAzul;
            }
        }
        [SQLite.Ignore]
        [Newtonsoft.Json.JsonIgnore]
        public string MinAntesNotificaoMsg
        {
            get
            {
                // For 15 minutes this gives the notification title, then 15, then the translated
                // minutes-before text; for zero it gives the title followed by the translated
                // on-time text.
                if (MinAntesNotificao != 0)
                    return String.Format("{0} {1} {2}", TradutorModel.Current.TituloNotificacao,
                        MinAntesNotificao, TradutorModel.Current.MinutosAntes);
                else
                    return TradutorModel.Current.TituloNotificacao + " " + TradutorModel.Current.NaHora;
            }
        }
        [SQLite.Ignore]
        [Newtonsoft.Json.JsonIgnore]
        public string DataMostrar { get { return Data.ToString("dddd, dd MMM yyyy") + ", " + Hora.ToString(@"hh\:mm"); } }
        [SQLite.Ignore]
        [Newtonsoft.Json.JsonIgnore]
        public string Chave { get { return String.Format("{0}{1}", Data.Date, Hora.Hours); } }
        [SQLite.Ignore]
        [Newtonsoft.Json.JsonIgnore]
        public Command EditarCommand { get; set; }
        [SQLite.Ignore]
        [Newtonsoft.Json.JsonIgnore]
        public Command ExcluirCommand { get; set; }
        [SQLite.Ignore]
        [Newtonsoft.Json.JsonIgnore]
        public string BotaoEditar => TradutorModel.Current.BotaoEditar;
        [SQLite.Ignore]
        [Newtonsoft.Json.JsonIgnore]
        public string BotaoExcluir => TradutorModel.Current.BotaoExcluir;
        /// <summary>
        /// Exact, case-sensitive match against the labels of both the Portuguese and English
        /// translators, so a label saved in either language is recognized. Null, numbers and any
        /// other text give Vazio.
        /// </summary>
        public RepetirEnum GetRepeticoesEnum(String repeticoes)
        {
            if (repeticoes == App.TradutorModelPT.EventoU || repeticoes == App.TradutorModelEN.EventoU)
                return RepetirEnum.EventoU;
            else if (repeticoes == App.TradutorModelPT.RepetirA || repeticoes == App.TradutorModelEN.RepetirA) return RepetirEnum.RepetirA;
            else if (repeticoes == App.TradutorModelPT.RepetirD || repeticoes == App.TradutorModelEN.RepetirD) return RepetirEnum.RepetirD;
            else if (repeticoes == App.TradutorModelPT.RepetirM || repeticoes == App.TradutorModelEN.RepetirM) return RepetirEnum.RepetirM;
            else if (repeticoes == App.TradutorModelPT.RepetirS || repeticoes == App.TradutorModelEN.RepetirS) return RepetirEnum.RepetirS;
            else return RepetirEnum.Vazio;
        }
    }
}
