/*
 * Creates ADSDevice plugin instances in two ways: by probing a device's web page, or by looking up
 * a plugin name. The message-based Get reads the host address from the message data and connects
 * to port 80. It then fetches pages over that connection, matches the page title against the type
 * list keys, and builds the chosen type with the message as constructor argument. The name-based
 * Get passes the stored Server and the data instead, so RegisterADSServer should run first.
 * Failures end in a null result rather than an exception, mostly with a log entry.
 */
namespace Norlerex.DCON.Server.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using Norlerex.Common;
    using Norlerex.DCON.Server.Utilities;

    internal static class ASTFactory
    {
        /// <summary>
        /// Gets or sets house-wide server of this application.
        /// </summary>
        public static AdsServer Server { get; private set; }

        public static ADSDevice Get(MessageBuffer msg, Dictionary<string, PluginInfo> typeList)
        {
            try
            {
                // IPAddress.Parse accepts only literal addresses, so a host name in the connection
                // info throws here and ends in the outer catch with a null result.
                var hostIpAddress = GetIpAddressFromCreateBuffer(msg);

                var url = hostIpAddress.ToString();
                using (var socket = new TcpClient())
                {
                    var endpoint = new IPEndPoint(hostIpAddress, 80);
                    try
                    {
                        socket.Connect(endpoint);
                    }
                    catch
                    {
                        Logger.LogError("[Factory.Get] " + url + ": connection failed");
                        return null;
                    }

                    // The open client is handed to every probe request and is disposed only when
                    // the using block ends, after the instance has been created.
                    var typ = GetTypeHttp(url, typeList, socket);
                    if (typ != null)
                    {
                        object[] args = { msg };
                        // The message is the only constructor argument; if no constructor fits it,
                        // CreateInstance falls back to a parameterless one and the message is
                        // dropped.
                        return CreateInstance<ADSDevice>(typ, args);
                    }

                    Logger.LogError("[Factory.Get] A valid Type could not be found @ " + url);
                    return null;
                }
            }
            catch (Exception exc)
            {
                Logger.LogError("[Factory.Get] Exception:" + exc);
                return null;
            }
        }

        private static IPAddress GetIpAddressFromCreateBuffer(MessageBuffer msg)
        {
            var connectionInfo = new ConnectionInfo(msg.data);
            var host = connectionInfo.HostAddress;
            return IPAddress.Parse(host);
        }

        public static ADSDevice Get(Dictionary<string, PluginInfo> typeList, string typName, object data)
        {
            try
            {
                // Lookup is by exact key, unlike the substring title match in GetTypeHttp; an
                // unknown name returns null without a log entry.
                if (!typeList.ContainsKey(typName))
                {
                    return null;
                }

                // Server is null until RegisterADSServer runs; a null argument leaves a null entry
                // in the type array, which GetConstructor rejects with an exception, so
                // CreateInstance returns default.
                object[] args = { Server, data };
                return CreateInstance<ADSDevice>(typeList[typName].Typ, args);
            }
            catch (Exception exc)
            {
                Logger.LogError("[Factory.Get] Exception:" + exc.Message);
                return null;
            }
        }

        public static void RegisterADSServer(AdsServer server)
        {
            Server = server;
        }

        public static T CreateInstance<T>(Type t, object[] args)
        {
            try
            {
                // The constructor is looked up by the runtime types of the given arguments, not by
                // declared parameter types.
                var types = new Type[args.Length];
                for (var i = 0; i < args.Length; i++)
                {
                    types[i] = args[i]?.GetType();
                }

                var cnstr = t.GetConstructor(args.Length == 0 ? Type.EmptyTypes : types);
                // When no public constructor fits, the arguments are discarded and a parameterless
                // constructor is tried, first public, then non-public.
                if (cnstr == null)
                {
                    //// Some classes may have protected (PKS structs (e.g. PlcVariables)) or private constructor (e.g. TimerPlugin)
                    cnstr = t.GetConstructor(Type.EmptyTypes);
                    if (cnstr == null)
                    {
                        cnstr = t.GetConstructor(
                        BindingFlags.Instance | BindingFlags.NonPublic,
                            null,
                            CallingConventions.Standard,
                            Type.EmptyTypes, new ParameterModifier[] { });
                    }

                    // With no parameterless constructor either, the null-conditional call yields
                    // null, which the cast passes through for reference types.
                    return (T)cnstr?.Invoke(new object[] { });
                }

                return (T)cnstr.Invoke(args);
            }
            catch (Exception exc)
            {
                // Exceptions, including those thrown inside the invoked constructor, are logged at
                // information level only and yield default(T).
                Logger.LogInformation("[Factory.CreateInstance] " + exc);
                return default(T);
            }
        }

        private static Type GetTypeHttp(string url, Dictionary<string, PluginInfo> typelistDictionary, TcpClient socket)
        {
            try
            {
                var httpUrl = GetHttpUrl(url);

                // use of requesturl =* to prevent parsing errors
                var requestUrl = GetAst12HomeUrl(httpUrl);
                var site = GetSiteContent(ref socket, requestUrl);
                // Probing order is the login page, then the cgiread home page, then the bare URL;
                // each fallback runs only when the previous reply contains 404.
                if (IsPageNotFoundResult(site))
                {
                    // use of requesturl=- &site=- -> homepage open
                    requestUrl = GetAstHomeUrl(httpUrl);
                    site = GetSiteContent(ref socket, requestUrl);
                    if (IsPageNotFoundResult(site))
                    {
                        site = GetSiteContent(ref socket, httpUrl);
                    }
                }

                if (site.IndexOf("</title>", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    return null;
                }

                // For a reply starting <html><title>AST12 Panel</title>, start is 6 + 7 = 13 and
                // stop is 24 - 13 = 11, giving AST12 Panel; a closing tag before start gives a
                // negative length that throws into the catch.
                var start = GetStartIndex(site);
                var stop = site.IndexOf("</title>", StringComparison.OrdinalIgnoreCase) - start;
                var type = site.Substring(start, stop);

                if (!typelistDictionary.Keys.Any(type.Contains))
                {
                    Logger.LogDebug(" Type of device @ \"" + httpUrl + "\" is not known! " + "Actual type of site is '" + type + "'");
                    return null;
                }

                // Matching is a case-sensitive Contains test, and when several keys occur in the
                // title, the first in the dictionary's enumeration order wins, so a key that is
                // part of a longer key can shadow it.
                var pluginType = typelistDictionary.Keys.FirstOrDefault(type.Contains);
                return pluginType != null ? typelistDictionary[pluginType].Typ : null;
            }
            catch (Exception exception)
            {
                Logger.LogError("[Factory.getTypeHttp] Exception:" + exception.Message);
                return null;
            }
        }

        private static int GetStartIndex(string site)
        {
            // A missing opening tag leaves start at 0, so the text is taken from offset 7.
            var start = site.IndexOf("<title>", StringComparison.OrdinalIgnoreCase);
            if (start < 0)
            {
                start = 0;
            }

            start += "<title>".Length;
            return start;
        }

        private static string GetSiteContent(ref TcpClient socket, string requestUrl)
        {
            var content = GetWebPage.ReadUrl(requestUrl, string.Empty, GetWebPage.HttpType.Get, ref socket);
            return Encoding.UTF8.GetString(content, 0, content.Length);
        }

        private static string GetAstHomeUrl(string url)
        {
            return (url + "/cgi-bin/cgiread?site=-&request=-&mode=1").ToLower(CultureInfo.InvariantCulture);
        }

        private static bool IsPageNotFoundResult(string site)
        {
            // Any occurrence of 404 anywhere in the reply counts as not found, not only a status
            // line.
            return site.IndexOf("404", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string GetAst12HomeUrl(string httpUrl)
        {
            return httpUrl + "/Account/Login/?ReturnUrl=%2";
        }

        private static string GetHttpUrl(string url)
        {
            var prefix = url;
            if (prefix.IndexOf("http://", StringComparison.OrdinalIgnoreCase) != 0)
            {
                prefix = "http://" + url;
            }

            return prefix;
        }
    }
}
