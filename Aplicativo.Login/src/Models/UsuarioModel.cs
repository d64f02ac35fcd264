/*
 * Defines a row of the local SQLite table Usuario, which is also the object UsuarioService sends
 * on sign-up and gets back from login.
 */
using System;
using Base.Interfaces;
using SQLite;

namespace Aplicativo.Login.Models
{
    [Table("Usuario")]
    public class UsuarioModel: IUsuario
    {
        /// <summary>
        /// Id is the local auto-increment key. Codigo is a separate value: UsuarioRepository.Find
        /// matches on it, and LoginViewModel sets it to 0 when the user skips login.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Senha { get; set; }
        public string Telefone { get; set; }
        public string Endereco { get; set; }
        public string Cidade { get; set; }
        public string CPF { get; set; }
        public string CNPJ { get; set; }
        public string Sexo { get; set; }
        public byte[] Imagem { get; set; }
        public string IdFace { get; set; }
        public string Situacao { get; set; }
        public DateTime DataCadastro { get; set; }
        public string Token { get; set; }
        public string TokenTemp { get; set; }
        public string TokenDevice { get; set; }
        public int CodigoDevice { get; set; }
    }
}
