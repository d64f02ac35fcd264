// Stand-in for the app's REST server: the routes HttpClientService's callers use, with its data
// kept in memory. The password-reset "e-mail" is written to this program's output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
var app = builder.Build();

var trava = new object();
var usuarios = new List<JsonObject>();
var agendamentos = new List<JsonObject>();
var devices = new List<JsonObject>();
var produtos = new List<JsonObject>();
var codigosVerificacao = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
var proximoCodigo = 0;

string Texto(JsonObject objeto, string campo) => objeto[campo]?.GetValue<string>();
int Numero(JsonObject objeto, string campo) => objeto[campo]?.GetValue<int>() ?? 0;
JsonObject Usuario(string email) => usuarios.FirstOrDefault(u => string.Equals(Texto(u, "Email"), email, StringComparison.OrdinalIgnoreCase));
int Gravar(List<JsonObject> lista, JsonObject item)
{
    var existente = lista.FirstOrDefault(a => Numero(item, "Codigo") > 0 && Numero(a, "Codigo") == Numero(item, "Codigo"));
    if (existente != null)
        lista.Remove(existente);
    else
        item["Codigo"] = ++proximoCodigo;
    lista.Add(item);
    return Numero(item, "Codigo");
}

var api = app.MapGroup("/api");

api.MapGet("Usuario/{email}", (string email) => { lock (trava) return Usuario(email) != null; });
api.MapPost("Usuario/Login", (JsonObject login) =>
{
    lock (trava)
    {
        var usuario = Usuario(Texto(login, "Email"));
        return usuario != null && Texto(usuario, "Senha") == Texto(login, "Senha") ? Results.Json(usuario.DeepClone()) : Results.Text("null", "application/json");
    }
});
api.MapPost("Usuario", (JsonObject usuario) =>
{
    lock (trava)
    {
        if (string.IsNullOrWhiteSpace(Texto(usuario, "Email")) || Usuario(Texto(usuario, "Email")) != null)
            return Results.BadRequest();
        usuario["Codigo"] = 0;
        return Results.Json(Gravar(usuarios, usuario));
    }
});
api.MapPut("Usuario", (JsonObject usuario) =>
{
    lock (trava)
    {
        if (usuarios.All(u => Numero(u, "Codigo") != Numero(usuario, "Codigo")))
            return false;
        Gravar(usuarios, usuario);
        return true;
    }
});
api.MapPut("Usuario/Senha", (JsonObject redefinicao) =>
{
    lock (trava)
    {
        var email = Texto(redefinicao, "Email");
        var usuario = Usuario(email);
        if (usuario == null || !codigosVerificacao.TryGetValue(email, out var codigo) || codigo != Texto(redefinicao, "Token"))
            return false;
        usuario["Senha"] = Texto(redefinicao, "Senha");
        codigosVerificacao.Remove(email);
        return true;
    }
});

api.MapGet("RecuperarSenha/{email}/NA/{aplicativo}", (string email, string aplicativo) =>
{
    lock (trava)
    {
        if (Usuario(email) == null)
            return false;
        var codigo = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
        codigosVerificacao[email] = codigo;
        Console.WriteLine($"[e-mail] para {email}, aplicativo {aplicativo}: codigo de verificacao {codigo}");
        return true;
    }
});
api.MapGet("RecuperarSenha/{email}/{codigo}", (string email, string codigo) =>
{
    lock (trava)
        return codigosVerificacao.TryGetValue(email, out var emitido) && emitido == codigo;
});

api.MapGet("Agendamento/{codigoUsuario:int}", (int codigoUsuario) =>
{
    lock (trava)
        return Results.Json(agendamentos.Where(a => Numero(a, "CodigoUsuario") == codigoUsuario).Select(a => a.DeepClone()).ToList());
});
api.MapPost("Agendamento", (JsonObject agendamento) =>
{
    lock (trava)
    {
        agendamento["Codigo"] = 0;
        return Gravar(agendamentos, agendamento);
    }
});
api.MapPut("Agendamento", (JsonObject agendamento) =>
{
    lock (trava)
    {
        if (agendamentos.All(a => Numero(a, "Codigo") != Numero(agendamento, "Codigo")))
            return false;
        Gravar(agendamentos, agendamento);
        return true;
    }
});
api.MapPost("AgendamentoLote", (List<JsonObject> lote) =>
{
    lock (trava)
    {
        foreach (var agendamento in lote)
        {
            if (agendamentos.All(a => Numero(a, "Codigo") != Numero(agendamento, "Codigo")))
                agendamento["Codigo"] = 0;
            Gravar(agendamentos, agendamento);
        }
        return Results.Json(lote.Select(a => a.DeepClone()).ToList());
    }
});

api.MapPost("Device", (JsonObject device) =>
{
    lock (trava)
    {
        Console.WriteLine($"[device] {Numero(device, "Codigo")} {Texto(device, "Situacao")} {Texto(device, "Token")}");
        var existente = devices.FirstOrDefault(d => Numero(device, "Codigo") > 0 && Numero(d, "Codigo") == Numero(device, "Codigo"));
        if (existente == null)
        {
            device["Codigo"] = 0;
            return Gravar(devices, device);
        }
        existente["Token"] = Texto(device, "Token");
        existente["Situacao"] = Texto(device, "Situacao");
        return Numero(existente, "Codigo");
    }
});

api.MapPost("Produto", (JsonObject produto) => { lock (trava) { produto["Codigo"] = 0; return Gravar(produtos, produto); } });
api.MapGet("Produto/{codigoUsuario:int}", (int codigoUsuario) =>
{
    lock (trava)
        return Results.Json(produtos.Where(p => Numero(p, "CodigoUsuario") == codigoUsuario).Select(p => p.DeepClone()).ToList());
});

app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"[servidor] pronto em {string.Join(" ", app.Urls)}"));
app.Run();
