/*
 * A JSON HTTP client for the API, shared through a lazily created static instance. The constructor
 * sets the base address, taking an environment variable over the built-in default, sets the
 * timeout from configuration and sends a JSON Accept header. Get, Post and Put deserialize a
 * successful body into T and turn any other status into an exception that carries a localized
 * message; transport errors and timeouts reach the caller unchanged.
 */
using Base.Interfaces;
using Base.Tradutor;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Base.Services.Base
{
    public class HttpClientService : HttpClient
    {
        private const string _url = "https://service-host.example/api";
        /// <summary>
        /// Read once when the type initializes, so the message language follows the culture at that
        /// moment.
        /// </summary>
        private static string MensagemErro = TradutorModel.Current.MensagemErro;

        private static HttpClientService _instance;

        public static HttpClientService Instance
        {
            get
            {
                // The first access builds the instance and later accesses reuse it; the public
                // constructor can still create separate clients.
                return _instance ?? (_instance = new HttpClientService());
            }
        }

        public HttpClientService() : base()
        {
            var config = BaseApp.IoC.Resolve<IConfiguracaoBase>();

            BaseAddress = new Uri(Environment.GetEnvironmentVariable("AGENDA_API_URL") ?? _url);
            // SecondsTimeoutApi counts whole seconds, so 30 gives each request a 30-second limit.
            Timeout = TimeSpan.FromSeconds(config.SecondsTimeoutApi);
            DefaultRequestHeaders.Accept.Clear();
            DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public async Task<T> Get<T>(string urlRequest)
        {
            var retorno = await GetAsync(urlRequest);

            if (retorno.IsSuccessStatusCode)
            {
                string result = await retorno.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<T>(result);
            }
            else
            {
                throw new System.Exception(MensagemErro);
            }
        }

        public async Task<T> Post<T>(string urlRequest, object objeto)
        {
            // The body is the object serialized to JSON and sent as UTF-8 with a JSON content
            // type; Put builds its body the same way.
            var postValues = new StringContent(JsonConvert.SerializeObject(objeto), Encoding.UTF8, "application/json");
            var retorno = await PostAsync(urlRequest, postValues);
            if (retorno.IsSuccessStatusCode)
            {
                var data = await retorno.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<T>(data);
            }
            else
                throw new System.Exception(MensagemErro);
        }

        public async Task<T> Put<T>(string urlRequest, object objeto)
        {
            var postValues = new StringContent(JsonConvert.SerializeObject(objeto), Encoding.UTF8, "application/json");
            var retorno = await PutAsync(urlRequest, postValues);
            if (retorno.IsSuccessStatusCode)
            {
                var data = await retorno.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<T>(data);
            }
            else
                throw new System.Exception(MensagemErro);
        }
    }
}
