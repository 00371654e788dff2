/*
 * Wraps a printing web service in static methods that share one RestSharp client, created by the
 * static constructor with TLS 1.2 and a 30-second timeout. Each request is a POST carrying the
 * current user's store URL, user id and SecuredPassword from ApplicationContext. Callers can check
 * the login, list pending job ids for a print type and this device, fetch a job's Contents and
 * report its PrintState. Device name and version come from the platform IDevice service on first
 * use and are cached in static fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxdaVik.lanbeZa.Printer.Contract;
using IxdaVik.lanbeZa.Printer.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using RestSharp;
using Xamarin.Forms;

namespace IxdaVik.lanbeZa.Printer.Services
{
    public static class API
    {

        static readonly IRestClient RestClient;

        private static string _deviceName;
        private static string _version;

        static API()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            RestClient = new RestClient(Constants.Production) { Timeout = 30000 };
        }

        public static async Task<bool> LoginCheck()
        {
            // Returns true only for an OK response whose result field is 1; a connection failure
            // or any other result gives false.
            return await ExecuteAsync("/services/loginCheck") == PrintState.Running;
        }

        public static async Task<List<int>> GetAll(PrintType printType)
        {
            // Returns null instead of a list when the response is not OK or the result is not
            // positive; otherwise the data array is read as ints.
            return await Execute("/services/getPrintList/" + printType.ToString().ToLower() + "/" + DeviceName, jObject => jObject["data"].Values<int>().ToList());
        }

        public static async Task<Contents> GetPrintData(PrintType printType, int id)
        {
            try
            {
                // Execute can also return null without throwing, so a null Contents means the
                // request failed or the login was rejected.
                return await Execute($"/services/getPrintData/{printType.ToString().ToLower()}/{id}", jObject => JsonConvert.DeserializeObject<Contents>(jObject["data"].ToString()));
            }
            catch (Exception e)
            {
                // Any failure, including a body that does not deserialize, is reported to the
                // server as ParseError before a WebException carrying only the message is thrown.
                await SetPrintData(id, PrintState.ParseError);
                throw new WebException(e.Message);
            }
        }

        public static string DeviceName
        {
            get
            {
                // A null or empty result is not cached, so the next read asks the service again.
                if (string.IsNullOrEmpty(_deviceName))
                    _deviceName = DependencyService.Get<IDevice>().DeviceName();

                return _deviceName;
            }
        }

        public static string Version
        {
            get
            {
                if (string.IsNullOrEmpty(_version))
                    _version = DependencyService.Get<IDevice>().GetVersion();

                return _version;
            }
        }

        public static async Task SetPrinterInfo()
        {
            string requestUrl = "/services/setPrinterInfo/";
            // Unlike the shared helpers, this request adds machine and version and ignores the
            // response.
            var request = new RestRequest(requestUrl, Method.POST);

            request.AddParameter("store_url", ApplicationContext.Instance.User.StoreUrl);
            request.AddParameter("user_id", ApplicationContext.Instance.User.UserId);
            request.AddParameter("user_pw", ApplicationContext.Instance.User.SecuredPassword);
            request.AddParameter("machine", DeviceName);
            request.AddParameter("version", Version);

            await RestClient.ExecuteTaskAsync(request);
        }

        public static async Task SetPrintData(int id, PrintState status)
        {
            // The status is sent as its integer value, with the IP, device and version as further
            // path segments.
            string requestUrl = $"/services/setPrintData/{id}/{(int)status}/{GetLocalIp()}/{DeviceName}/{Version}";

            await ExecuteAsync(requestUrl);
        }


        static string GetLocalIp()
        {
            // Returns the first IPv4 address of this host, or an empty string if it has none.
            var host = Dns.GetHostEntry(Dns.GetHostName());

            foreach (var ip in host.AddressList)
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                    return ip.ToString();


            return string.Empty;
        }

        /// <summary>
        /// A non-OK status maps to ConnectionFail; a result of 1 runs the callback and maps to
        /// Running; any other result maps to LoginFail.
        /// </summary>
        static async Task<PrintState> ExecuteAsync(string resource, Action<JObject> action = null)
        {
            var request = new RestRequest(resource, Method.POST);

            request.AddParameter("store_url", ApplicationContext.Instance.User.StoreUrl);
            request.AddParameter("user_id", ApplicationContext.Instance.User.UserId);
            request.AddParameter("user_pw", ApplicationContext.Instance.User.SecuredPassword);

            var response = await RestClient.ExecuteTaskAsync(request);
            if (response.StatusCode != HttpStatusCode.OK)
                return PrintState.ConnectionFail;
            var jobj = JObject.Parse(response.Content);
            int ret = (int)jobj["result"];
            if (ret.Equals(1))
            {
                action?.Invoke(jobj);
                return PrintState.Running;
            }
            return PrintState.LoginFail;
        }

        /// <summary>
        /// Unlike ExecuteAsync, any positive result counts as success, and every failure returns
        /// default(T), so callers cannot tell a connection failure from a rejected login.
        /// </summary>
        private static async Task<T> Execute<T>(string resource, Func<JObject, T> action = null)
        {
            var request = new RestRequest(resource, Method.POST);

            request.AddParameter("store_url", ApplicationContext.Instance.User.StoreUrl);
            request.AddParameter("user_id", ApplicationContext.Instance.User.UserId);
            request.AddParameter("user_pw", ApplicationContext.Instance.User.SecuredPassword);

            var response = await RestClient.ExecuteTaskAsync(request);
            if (response.StatusCode != HttpStatusCode.OK)
                return default(T);
            var jobj = JObject.Parse(response.Content);
            int ret = (int)jobj["result"];
            if (ret > 0)
            {
                if (action == null)
                    return default(T);

                return action(jobj);
            }

            return default(T);
        }
    }
}
