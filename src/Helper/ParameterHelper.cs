using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System.IO;

namespace BlazorApp.Helper
{
    public class ParameterHelper
    {

        /// <summary>
        /// Reads a key under the Appsettings section. The result is null when the key or the file
        /// is missing.
        /// </summary>
        public string GetParameter(string Keyvalue)
        {
            var Configuration = GetConfiguration();
            var settings = Configuration.GetSection("Appsettings").GetSection(Keyvalue).Value;
            return settings;
        }

        public string GetConnString(string Keyvalue)
        {
            var Configuration = GetConfiguration();
            var settings = Configuration.GetSection("ConnectionStrings").GetSection(Keyvalue).Value;
            return settings;
        }

        /// <summary>
        /// The path is relative to the current working directory, so the process must start where
        /// appsettings.json lies.
        /// </summary>
        public IConfigurationRoot GetConfiguration()
        {
            // Each call reads the file anew, so no file watcher is needed; one per call would use up
            // the system's inotify instances after a hundred or so database calls.
            var builder = new ConfigurationBuilder()
                .SetBasePath(Directory.GetCurrentDirectory())
                .AddJsonFile("appsettings.json", optional: true, reloadOnChange: false);

            return builder.Build();
        }


    }
}
