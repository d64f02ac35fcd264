/*
 * Holds one week for display: seven day-name strings, seven dates, color strings per day and per
 * day name, and lstAgenda, the MainINF rows for that week. Each BackGroud* getter falls back to
 * "White" while its field is unset. lstAgenda, IsRefreshing and the two ad visibility flags are
 * set through SetProperty. All other properties are plain and bypass it. Atualizado is marked with
 * SQLite's Ignore attribute, so sqlite-net does not map it to a column.
 */
using System;
using Xamarin.Forms;
using Base.ViewModels.Base;
using System.Collections.ObjectModel;
using SQLite;

namespace Aplicativo.Models
{
    class Carousel : BaseViewModel
    {
        /// <summary>
        /// Fallback that every BackGroud* getter returns while its own field is null.
        /// </summary>
        private string _corPadrao = "White";
        /// <summary>
        /// These fields start as null, so each getter returns _corPadrao until a value is set, and
        /// setting null again restores the fallback.
        /// </summary>
        private string _backGroudDom, _backGroudSeg, _backGroudTer, _backGroudQua, _backGroudQui, _backGroudSex, _backGroudSab;

        public int Id { get; set; }
        public DateTime Data { get; set; }
        public string Hora { get; set; }
        public string BackGroundColor { get; set; }

        public string Dom { get; set; }
        public string Seg { get; set; }
        public string Ter { get; set; }
        public string Qua { get; set; }
        public string Qui { get; set; }
        public string Sex { get; set; }
        public string Sab { get; set; }

        /// <summary>
        /// Dia1 to Dia7 are separate from Dom to Sab, and nothing in this class keeps the dates and
        /// the day names in step.
        /// </summary>
        public DateTime Dia1 { get; set; }
        public DateTime Dia2 { get; set; }
        public DateTime Dia3 { get; set; }
        public DateTime Dia4 { get; set; }
        public DateTime Dia5 { get; set; }
        public DateTime Dia6 { get; set; }
        public DateTime Dia7 { get; set; }

        public string CorDia1 { get; set; }
        public string CorDia2 { get; set; }
        public string CorDia3 { get; set; }
        public string CorDia4 { get; set; }
        public string CorDia5 { get; set; }
        public string CorDia6 { get; set; }
        public string CorDia7 { get; set; }

        public string CorDom { get; set; }
        public string CorSeg { get; set; }
        public string CorTer { get; set; }
        public string CorQua { get; set; }
        public string CorQui { get; set; }
        public string CorSex { get; set; }
        public string CorSab { get; set; }

        public string BackGroudDom
        {
            // The ?? operator replaces only null, so an empty string that has been set is returned
            // as it is, not as "White".
            get { return _backGroudDom ?? _corPadrao; }
            set { _backGroudDom = value; }
        }
        public string BackGroudSeg
        {
            get { return _backGroudSeg ?? _corPadrao; }
            set { _backGroudSeg = value; }
        }
        public string BackGroudTer
        {
            get { return _backGroudTer ?? _corPadrao; }
            set { _backGroudTer = value; }
        }
        public string BackGroudQua
        {
            get { return _backGroudQua ?? _corPadrao; }
            set { _backGroudQua = value; }
        }
        public string BackGroudQui
        {
            get { return _backGroudQui ?? _corPadrao; }
            set { _backGroudQui = value; }
        }
        public string BackGroudSex
        {
            get { return _backGroudSex ?? _corPadrao; }
            set { _backGroudSex = value; }
        }
        public string BackGroudSab
        {
            get { return _backGroudSab ?? _corPadrao; }
            set { _backGroudSab = value; }
        }

        private ObservableCollection<MainINF> _lstAgenda;

        /// <summary>
        /// Assigning a new collection goes through SetProperty. Adding or removing items in the
        /// existing collection raises the collection's own CollectionChanged event instead.
        /// </summary>
        public ObservableCollection<MainINF> lstAgenda
        {
            get { return _lstAgenda; }
            set { SetProperty(ref _lstAgenda, value); }
        }

        /// <summary>
        /// Stays null until assigned, so a pull-to-refresh bound to it does nothing until then.
        /// </summary>
        public Command RefreshCommand { get; set; }

        private bool _isRefreshing;

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }

        private bool _isVisibleAnuncioHeader;

        public bool IsVisibleAnuncioHeader
        {
            get { return _isVisibleAnuncioHeader; }
            set { SetProperty(ref _isVisibleAnuncioHeader, value); }
        }

        private bool _isVisibleAnuncioFooter;

        public bool IsVisibleAnuncioFooter
        {
            get { return _isVisibleAnuncioFooter; }
            set { SetProperty(ref _isVisibleAnuncioFooter, value); }
        }

        /// <summary>
        /// sqlite-net skips this property when it maps the class to a table, so its value is never
        /// stored or read back.
        /// </summary>
        [Ignore]
        public bool Atualizado { get; set; }
    }
}
