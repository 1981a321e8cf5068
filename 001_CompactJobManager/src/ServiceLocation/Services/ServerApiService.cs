/*
 * Sends JSON requests to the back office over HTTP. The single instance is created on first use
 * from the embedded MobileCfg_prod.xml, and every call resolves its url against that base address
 * with a fresh WebClient. Get parses the response body as a JSON list; Post, Put and Delete share
 * Send, which uploads the body with the given method.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using CompactUtilities;
using Newtonsoft.Json;
using ServiceLib.ServiceInterfaces;

namespace CompactProjects.ServiceLocator.Services
{
    /// <summary>
    /// The back office's HTTP API, in JSON. Urls are relative to the address that the config's
    /// serverApi@url gives.
    /// </summary>
    public class ServerApiService : IServerApiService
    {
        #region SINGLETON
        private static ServerApiService _instance = null;
        private static readonly object _instanceLock = new object();

        public static ServerApiService Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        XmlDocument config = new XmlDocument();
                        config.Load(Utility.GetEmbeddedResourceStream("MobileCfg_prod.xml"));
                        // Relative urls follow standard Uri resolution: without a trailing '/' on
                        // the base, its last path segment is replaced rather than extended.
                        _instance = new ServerApiService(new Uri(config.DocumentElement["serverApi"].GetAttribute("url")));
                    }
                    return _instance;
                }
            }
        }
        #endregion

        private readonly Uri _baseAddress;

        private ServerApiService(Uri baseAddress)
        {
            _baseAddress = baseAddress;
        }

        public List<T> Get<T>(string url)
        {
            using (WebClient client = new WebClient())
            {
                // An empty body or JSON null makes DeserializeObject return null rather than an
                // empty list.
                return JsonConvert.DeserializeObject<List<T>>(client.DownloadString(new Uri(_baseAddress, url)));
            }
        }

        public bool Post(string url, string jsonData)
        {
            return Send("POST", url, jsonData);
        }

        public bool Put(string url, string jsonData)
        {
            return Send("PUT", url, jsonData);
        }

        public bool Delete(string url)
        {
            return Send("DELETE", url, string.Empty);
        }

        private bool Send(string method, string url, string jsonData)
        {
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.UploadString(new Uri(_baseAddress, url), method, jsonData);
                // Reached only when UploadString returns; an HTTP error status makes WebClient
                // throw WebException instead, so false is never returned.
                return true;
            }
        }
    }
}
