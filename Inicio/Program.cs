using System;
using System.Threading;
using Telefone;

// The phone platform's part: bring the platform up, create the app, load it, show the screen.
TelefoneStandIn.Iniciar();
var app = new Aplicativo.App();
TelefoneStandIn.CarregarAplicacao(app);
Thread.Sleep(1000);
Console.Write(TelefoneStandIn.DescreverTela(TelefoneStandIn.PaginaAtual));
