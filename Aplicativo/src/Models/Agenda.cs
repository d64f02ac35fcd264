using Xamarin.Forms;

namespace Aplicativo.Models
{
    /// <summary>
    /// Bindable item pairing a display title and background colour string with the command run when
    /// it is selected.
    /// </summary>
    class Agenda
    {
        public Command Command { get; set; }
        public string Titulo { get; set; }        
        public string BackGroundColor { get; set; }
        
        public Agenda()
        {
        }
    }
}
