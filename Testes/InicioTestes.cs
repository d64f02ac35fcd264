/*
 * Checks the first screen: with no stored user the app opens the login page, and after a login it
 * opens the week.
 */
using Aplicativo.Login.ViewModels;
using Aplicativo.ViewModels;
using Aplicativo.View;
using Aplicativo.Login.View;
using Xunit;

namespace Testes
{
    public class InicioTestes : TesteApp
    {
        public InicioTestes(ServidorStandIn servidor) : base(servidor) { }

        [Fact]
        public void SemUsuarioGuardadoAbreLogin_ComUsuarioAbreASemana()
        {
            IniciarApp();
            Assert.IsType<LoginPage>(Pagina);
            Assert.IsType<LoginViewModel>(Pagina.BindingContext);

            // Tapping "Jump" leads on to the week page.
            Tocar("Jump");
            EsperarPagina<AgendaSemanaPage>();

            // A second start finds the stored user and opens the week directly, then waits until
            // the carousel holds 97 items.
            IniciarApp();
            var semana = Assert.IsType<AgendaSemanaPage>(Pagina);
            var viewModel = Assert.IsType<AgendaSemanaViewModel>(semana.BindingContext);
            Esperar(() => viewModel.CarouselView.Count == 97);
        }
    }
}
