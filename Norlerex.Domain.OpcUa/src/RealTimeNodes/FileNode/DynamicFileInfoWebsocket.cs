/*
 * Read-only OPC file backed by an HTTP GET to ApiUri. Every Exists check sends a fresh request and
 * keeps its response, and Length, GetMimeType and Open each go through Exists, so each call costs
 * one request. All access to the held response runs under one lock. That lock is re-entrant, so
 * Length calling Exists, and Exists calling Refresh, do not deadlock.
 */
using Norlerex.Domain.OpcUa.DynamicNodes.FileNode;
using Opc.UaFx;
using System;
using System.IO;
using System.Net;

namespace Norlerex.Domain.OpcUa.RealTimeNodes.FileNode
{
    public class DynamicFileInfoWebsocket : IOpcFileInfo, IDisposable
    {
        private readonly object SyncRoot = new object();
        public IHttpWebRequestWrapper WebRequestWrapper { get; set; } = new WebRequestWrapper();
        private WebResponse Response = null;
        public Uri ApiUri { get; set; }


        public bool Exists
        {
            get
            {
                lock (SyncRoot)
                {
                    try
                    {
                        Refresh();
                    }
                    catch (WebException ex)
                    {
                        // A failed request counts as not existing, and any error response it
                        // carries is released.
                        ex.Response?.Dispose();
                        return false;
                    }
                    // With ApiUri null, Refresh changes nothing, so this reports whatever response
                    // is still held.
                    return this.Response != null;
                }
            }
        }

        public bool IsReadOnly { get { return true; } }

        public long Length
        {
            get
            {
                lock (SyncRoot)
                {
                    if (!this.Exists)
                    {
                        throw new IOException();
                    }

                    long size = Response.ContentLength;

                    // WebResponse reports -1 when the length is unknown; that becomes 0.
                    if (size < 0L)
                    {
                        size = 0L;
                    }
                    return size;
                }
            }
        }

        public Stream Open(OpcFileMode mode)
        {
            // Only read mode is accepted; anything else throws before any request is made.
            if (mode != OpcFileMode.Read)
            {
                throw new ArgumentException($"OpenMode must be {OpcFileMode.Read}");
            }

            lock (SyncRoot)
            {
                if (!this.Exists)
                {
                    throw new IOException();
                }

                // The response is handed over with its stream, so a later Refresh or Dispose does
                // not close it under the caller; closing the stream releases the response.
                var response = this.Response;
                this.Response = null;
                return response?.GetResponseStream();
            }
        }

        public void Refresh()
        {
           lock (SyncRoot)
            {
                if (ApiUri == null) return; // no API Path set
                // The earlier response is disposed first, so only one is held at a time.
                Response?.Dispose();
                Response = null;
                var webRequest = WebRequestWrapper.Create(ApiUri, "GET");
                Response = webRequest.GetResponse();
            }
        }

        public string GetMimeType()
        {
            lock (SyncRoot)
            {
                if (!this.Exists)
                {
                    throw new IOException();
                }

                return this.Response.ContentType;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the held response; a stream already handed out by Open is left to its caller.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (SyncRoot)
                {
                    Response?.Dispose();
                    Response = null;
                }
            }
        }
    }
}
