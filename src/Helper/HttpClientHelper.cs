using System.Net.Http;

namespace BlazorApp.Helper
{
    /// <summary>
    /// Calls the web service whose address is the setting Appsettings:WebService and keeps the
    /// reply body in Results.daten.
    /// </summary>
    public class HttpClientHelper
    {
        public ServiceResult Results { get; set; } = new ServiceResult();

        public void CallService(string name, string arguments, string method)
        {
            using HttpClient client = new HttpClient();
            string adresse = new ParameterHelper().GetParameter("WebService") + name + "?arguments=" + System.Uri.EscapeDataString(arguments);
            HttpResponseMessage antwort = client.Send(new HttpRequestMessage(new HttpMethod(method), adresse));
            Results.daten = antwort.Content.ReadAsStringAsync().Result;
        }

        public class ServiceResult
        {
            public string daten { get; set; }
        }
    }
}
