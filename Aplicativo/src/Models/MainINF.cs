/*
 * One row of the week grid in Carousel.lstAgenda: a time, and for each of seven days a flag, a
 * title, a background color and a selection command. It does not derive from BaseViewModel, and
 * its setters raise no change notification, so a bound view shows the values as they were when it
 * read them.
 */
using Xamarin.Forms;
using Aplicativo.Tradutor;
using Aplicativo.Repository;

namespace Aplicativo.Models
{
    class MainINF
    {
        public int Id { get; set; }

        public string Hora { get; set; }

        /// <summary>
        /// Each background starts as "White", the same color as the Carousel fallback. Unlike
        /// Carousel's getters, these return null if null is set, with no fallback.
        /// </summary>
        private string _backGroundColorDom = "White";
        public string BackGroundColorDom
        {
            get { return _backGroundColorDom; }
            set { _backGroundColorDom = value; }
        }

        private string _backGroundColorSeg = "White";
        public string BackGroundColorSeg
        {
            get { return _backGroundColorSeg; }
            set { _backGroundColorSeg = value; }
        }

        private string _backGroundColorTer = "White";
        public string BackGroundColorTer
        {
            get { return _backGroundColorTer; }
            set { _backGroundColorTer = value; }
        }

        private string _backGroundColorQua = "White";
        public string BackGroundColorQua
        {
            get { return _backGroundColorQua; }
            set { _backGroundColorQua = value; }
        }

        private string _backGroundColorQui = "White";
        public string BackGroundColorQui
        {
            get { return _backGroundColorQui; }
            set { _backGroundColorQui = value; }
        }

        private string _backGroundColorSex = "White";
        public string BackGroundColorSex
        {
            get { return _backGroundColorSex; }
            set { _backGroundColorSex = value; }
        }

        private string _backGroundColorSab = "White";
        public string BackGroundColorSab
        {
            get { return _backGroundColorSab; }
            set { _backGroundColorSab = value; }
        }

        /// <summary>
        /// Per-day selection commands; they stay null until assigned.
        /// </summary>
        public Command SelectedChangeDom { get; set; }
        public Command SelectedChangeSeg { get; set; }
        public Command SelectedChangeTer { get; set; }
        public Command SelectedChangeQua { get; set; }
        public Command SelectedChangeQui { get; set; }
        public Command SelectedChangeSex { get; set; }
        public Command SelectedChangeSab { get; set; }

        /// <summary>
        /// Per-day flags; they default to false until set.
        /// </summary>
        public bool Dom { get; set; }
        public bool Seg { get; set; }
        public bool Ter { get; set; }
        public bool Qua { get; set; }
        public bool Qui { get; set; }
        public bool Sex { get; set; }
        public bool Sab { get; set; }

        /// <summary>
        /// Per-day titles; they stay null until set.
        /// </summary>
        public string TitleDom { get; set; }
        public string TitleSeg { get; set; }
        public string TitleTer { get; set; }
        public string TitleQua { get; set; }
        public string TitleQui { get; set; }
        public string TitleSex { get; set; }
        public string TitleSab { get; set; }
    }
}
