/*
 * Exposes one item of an operation's invoke result as a read-only OPC UA file whose content is
 * fetched over HTTP. While no download address is cached, Refresh runs the read function through
 * the operation executor. It then locates the item by PathToParent and ArrayIndex, and takes the
 * address from the item's FieldName property through DownloadUriProvider. Each Refresh sends a new
 * GET to that address and keeps the response, disposing the one it replaces. Exists, Length,
 * GetMimeType and Open all go through Exists and therefore through Refresh, so each call makes a
 * fresh request. SyncRoot guards the shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using AutoMapper.Internal;
using Norlerex.Domain.OpcUa.DynamicNodes.OperationExecution;
using Norlerex.Domain.OpcUa.Infrastructure;
using Norlerex.Domain.OpcUa.Models;
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.DynamicNodes.FileNode
{
    public class DynamicFileInfo : IOpcFileInfo, IDisposable
    {
        /// <summary>
        /// Monitor locks are reentrant, so Length, Open and GetMimeType can hold this lock and then
        /// call Exists and Refresh, which take it again on the same thread.
        /// </summary>
        private readonly object SyncRoot = new object();

        private readonly string PathToParent;
        private readonly string FieldName;
        private readonly int ArrayIndex;
        private readonly IOperationExecutor OperationExecutor;
        private readonly INodeFunction ReadFunction;

        public IHttpWebRequestWrapper WebRequestWrapper { get; set; } = new WebRequestWrapper();

        public IDownloadUriProvider DownloadUriProvider { get; set; } = new DefaultDownloadUriProvider();

        /// <summary>
        /// Holds the response from the latest Refresh. It is disposed when replaced or on Dispose,
        /// and set to null when Open hands it to the caller.
        /// </summary>
        private WebResponse Response;
        /// <summary>
        /// The download address, resolved from the invoke result once and then reused for every
        /// later request.
        /// </summary>
        private Uri ApiUri;

        public DynamicFileInfo(string pathToParent, string fieldName, int arrayIndex, IOperationExecutor operationExecutor, INodeFunction readFunction)
        {
            PathToParent = pathToParent;
            FieldName = fieldName;
            ArrayIndex = arrayIndex;
            OperationExecutor = operationExecutor;
            ReadFunction = readFunction;
        }

        public bool Exists
        {
            get
            {
                lock (SyncRoot)
                {
                    try
                    {
                        // Every read of Exists issues a new GET. A WebException, such as one
                        // raised for an error status, counts as absent, and any response it
                        // carries is disposed.
                        Refresh();
                    }
                    catch (WebException ex)
                    {
                        ex.Response?.Dispose();
                        return false;
                    }

                    return Response != null;
                }
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public long Length
        {
            get
            {
                lock (SyncRoot)
                {
                    if (!this.Exists)
                    {
                        throw new System.IO.IOException();
                    }

                    long length = Response.ContentLength;
                    // ContentLength is -1 when the server sends no length, so a value of -1 is
                    // reported as 0.
                    if (length < 0L)
                    {
                        length = 0L;
                    }

                    return length;
                }
            }
        }

        public System.IO.Stream Open(OpcFileMode mode)
        {
            if (mode != OpcFileMode.Read)
            {
                throw new ArgumentException(string.Format("OpenMode must be {0}", OpcFileMode.Read));
            }

            lock (this.SyncRoot)
            {
                if (!this.Exists)
                {
                    throw new System.IO.IOException();
                }

                // Ownership of the response passes to the caller through the returned stream, so
                // the next Refresh or Dispose does not dispose it.
                var response = Response;
                Response = null;
                return response?.GetResponseStream();
            }
        }

        public void Refresh()
        {
            lock (SyncRoot)
            {
                // The operation runs only while no address is cached. A null result leaves ApiUri
                // null, so the next call tries again.
                if (ApiUri == null)
                {
                    ApiUri = this.GetDownloadUrlFromApi();
                }

                if (ApiUri == null)
                {
                    // Without an address this exception leaves Refresh, and Exists passes it on
                    // because it catches only WebException.
                    throw new ObjectDisposedException(this.FieldName);
                }

                Response?.Dispose();
                Response = null;

                var webRequest = WebRequestWrapper.Create(ApiUri, "GET");
                Response = webRequest.GetResponse();
            }
        }

        private Uri GetDownloadUrlFromApi()
        {
            // The result is read from InvokeResult after Execute returns.
            OperationExecutor.Execute(ReadFunction.InputsArguments, ReadFunction.OutputArguments);

            var apiResult = this.GetCorrectItemFromApiResult(OperationExecutor.InvokeResult);
            if (apiResult != null)
            {
                return DownloadUriProvider.GetUriFromInvokeResult(apiResult, FieldName);
            }

            // No address is available when the selected item is null.
            return null;
        }

        private dynamic GetCorrectItemFromApiResult(object apiResult)
        {
            dynamic fileNode;

            if (!string.IsNullOrEmpty(PathToParent))
            {
                // For example, "a/b" gives the segments a and b, while an empty path becomes a
                // single empty segment.
                var groups = PathToParent.Split('/');
                fileNode = apiResult.GetChildPropertyValueOfApiResult(groups);
            }
            else
            {
                fileNode = apiResult.GetChildPropertyValueOfApiResult(new[] { string.Empty });
            }

            // When the resolved node is a sequence, ArrayIndex selects the element, and an index
            // out of range throws. Otherwise the resolved node is used, or the whole invoke result
            // when no node is resolved.
            if (fileNode != null && ((object)fileNode).GetType().ImplementsGenericInterface(typeof(IEnumerable<>)))
            {
                return ((System.Collections.IEnumerable)fileNode).Cast<object>().ToArray()[ArrayIndex];
            }

            return fileNode ?? apiResult;
        }

        public string GetMimeType()
        {
            lock (this.SyncRoot)
            {
                if (!this.Exists)
                {
                    throw new System.IO.IOException();
                }

                return Response.ContentType;
            }
        }

        public void Dispose()
        {
            Dispose(true /* disposing */);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Derived types can override this to release their own resources. Only the disposing path
        /// releases Response, and it does so under the lock.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this.SyncRoot)
                {
                    Response?.Dispose();
                    Response = null;
                }
            }
        }
    }
}
