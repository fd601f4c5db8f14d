/*
 * Carries the version string that the website-connects service posts; the constructor sets it.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.WebsiteConnects.Model
{
    public class WebsiteConnect
    {
        public WebsiteConnect(string version)
        {
            Version = version;
        }

        public string Version { get; set; }
    }
}
