/*
 * Plain data for one notification: identifier, title, text, date and its TipoNotificacao kind.
 */
using Base.Interfaces;
using System;

namespace Base.Models.Notificacao
{
    public class NotificacaoModel
    {
        public int Id { get; set; }
        public string Titulo { get; set; }
        public string Texto { get; set; }
        public DateTime Data { get; set; }
        public TipoNotificacao Tipo { get; set; }
    }
}
