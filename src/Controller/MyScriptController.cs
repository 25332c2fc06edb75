/*
 * Fetches MyScriptGenerator lists from the "MyScript" service with a GET call through
 * HttpClientHelper, then deserializes the JSON text in Results.daten.
 */
using System.Collections.Generic;
using System.Net.Http;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;

using BlazorApp.Helper;
using BWPMModels;

namespace BlazorApp.Controller
{
    public class MyScriptController 
    {
        public static List<MyScriptGenerator> GetAllData()
        {
            HttpClientHelper hh = new HttpClientHelper();
            hh.CallService("MyScript", "", "GET");
            return JsonConvert.DeserializeObject<List<MyScriptGenerator>>(hh.Results.daten);
        }
        public static List<MyScriptGenerator> GetData(int fnkt, string tablename)
        {
            HttpClientHelper hh = new HttpClientHelper();
            // Both arguments are sent as one comma-joined string: fnkt 3 and table "Firma" give
            // "3,Firma".
            hh.CallService("MyScript", fnkt.ToString() + "," + tablename, "GET");
            return JsonConvert.DeserializeObject<List<MyScriptGenerator>>(hh.Results.daten);
        }


    }
}
