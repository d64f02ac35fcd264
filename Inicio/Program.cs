using System;
using System.Threading;
using Telefone;

// The phone platform's part: bring the platform up, create the app, load it, show the screen.
TelefoneStandIn.Iniciar();
var app = new Aplicativo.App();
TelefoneStandIn.CarregarAplicacao(app);
for (int i = 0; i < 50; i++)
{
    TelefoneStandIn.ProcessarFila();
    Thread.Sleep(20);
}
Console.Write(TelefoneStandIn.DescreverTela(TelefoneStandIn.PaginaAtual));
