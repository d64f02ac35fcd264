/*
 * Holds the bindable state for four month slots, each with a date, a text color, a background
 * color, a margin and a command. The constructor calls Defalt, which copies the three public
 * starting values into all four slots. The color and margin properties are set through SetProperty
 * from BaseViewModel. The dates and commands are plain auto-properties, so setting them bypasses
 * SetProperty.
 */
using Xamarin.Forms;
using Base.ViewModels.Base;
using System;

namespace Aplicativo.Models
{
    class CarouseMes : BaseViewModel
    {
        /// <summary>
        /// Field initializers run before the constructor body, so Defalt() can read these three as
        /// starting values. The background is Cores.CorAzul.
        /// </summary>
        public string CorBackGroudInicial = Cores.Current.CorAzul;
        /// <summary>
        /// Text color that Defalt gives every month slot.
        /// </summary>
        public string CorDescricaoInicial = "White";
        /// <summary>
        /// Thickness(0, 0, 0, 3) means left 0, top 0, right 0 and bottom 3, so each slot starts
        /// with a bottom margin of 3 and no other spacing.
        /// </summary>
        public Thickness MargemInicial = new Thickness(0, 0, 0, 3);
        public CarouseMes()
        {
            Defalt();
        }
        /// <summary>
        /// Puts every slot back to the starting text color, background and margin, and it can be
        /// called again later to undo per-slot changes. The starting values are public mutable
        /// fields, so changing them before a call changes what the reset applies.
        /// </summary>
        public void Defalt()
        {
            ColorMes1 = CorDescricaoInicial;
            ColorMes2 = CorDescricaoInicial;
            ColorMes3 = CorDescricaoInicial;
            ColorMes4 = CorDescricaoInicial;

            BackGroudMes1 = CorBackGroudInicial;
            BackGroudMes2 = CorBackGroudInicial;
            BackGroudMes3 = CorBackGroudInicial;
            BackGroudMes4 = CorBackGroudInicial;

            // Thickness is a struct, so each slot receives its own copy, and later changes to one
            // margin do not affect the others or MargemInicial.
            Margin1 = MargemInicial;
            Margin2 = MargemInicial;
            Margin3 = MargemInicial;
            Margin4 = MargemInicial;

        }

        /// <summary>
        /// Dates for the four slots; they start as DateTime.MinValue until assigned.
        /// </summary>
        public DateTime Mes1 { get; set; }
        public DateTime Mes2 { get; set; }
        public DateTime Mes3 { get; set; }
        public DateTime Mes4 { get; set; }

        #region Background
        private string _backGroudMes1;

        public string BackGroudMes1
        {
            get { return _backGroudMes1; }
            set { SetProperty(ref _backGroudMes1, value); }
        }

        private string _backGroudMes2;

        public string BackGroudMes2
        {
            get { return _backGroudMes2; }
            set { SetProperty(ref _backGroudMes2, value); }
        }

        private string _backGroudMes3;

        public string BackGroudMes3
        {
            get { return _backGroudMes3; }
            set { SetProperty(ref _backGroudMes3, value); }
        }

        private string _backGroudMes4;

        public string BackGroudMes4
        {
            get { return _backGroudMes4; }
            set { SetProperty(ref _backGroudMes4, value); }
        }
        #endregion

        /// <summary>
        /// Text colors per slot, held as strings such as "White" or hex codes like those in Cores.
        /// </summary>
        private string _colorMes1;

        public string ColorMes1
        {
            get { return _colorMes1; }
            set { SetProperty(ref _colorMes1, value); }
        }

        private string _colorMes2;

        public string ColorMes2
        {
            get { return _colorMes2; }
            set { SetProperty(ref _colorMes2, value); }
        }

        private string _colorMes3;

        public string ColorMes3
        {
            get { return _colorMes3; }
            set { SetProperty(ref _colorMes3, value); }
        }

        private string _colorMes4;

        public string ColorMes4
        {
            get { return _colorMes4; }
            set { SetProperty(ref _colorMes4, value); }
        }

        private Thickness _margin1;

        public Thickness Margin1
        {
            get { return _margin1; }
            set { SetProperty(ref _margin1, value); }
        }

        private Thickness _margin2;

        public Thickness Margin2
        {
            get { return _margin2; }
            set { SetProperty(ref _margin2, value); }
        }

        private Thickness _margin3;

        public Thickness Margin3
        {
            get { return _margin3; }
            set { SetProperty(ref _margin3, value); }
        }

        private Thickness _margin4;

        public Thickness Margin4
        {
            get { return _margin4; }
            set { SetProperty(ref _margin4, value); }
        }

        /// <summary>
        /// Commands for the four slots; they stay null until assigned, and a binding to a null
        /// command does nothing.
        /// </summary>
        public Command Mes1Command { get; set; }
        public Command Mes2Command { get; set; }
        public Command Mes3Command { get; set; }
        public Command Mes4Command { get; set; }
    }
}
