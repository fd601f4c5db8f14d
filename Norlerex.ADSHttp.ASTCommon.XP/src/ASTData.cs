using Norlerex.Common;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Structs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    /// <summary>
    /// Class to handle Data from the controller via HTTP-Request from C#
    /// </summary>
    public abstract class ASTData : IDisposable
    {
        /// <summary>
        /// WThread does the HTTP work and raises OnCompleted, which fills Html or Params through
        /// Convert and then sets IsLoaded.
        /// </summary>
        protected Common.WebThread WThread;
        protected string Url;
        /// <summary>
        /// Volatile because derived types change it per call and the request may read it from the
        /// worker thread.
        /// </summary>
        protected volatile string ReadPostData;
        protected bool IsLoaded;
        protected string Html;
        protected TcpClient Client;

        /// <summary>
        /// contains the last values for the parameters
        /// </summary>
        protected Dictionary<string, string> Params { get; }

        /// <summary>
        /// contains the names of the parameters (reference on new generated wrapper)
        /// </summary>
        public List<string> ParamNames { get; }

        #region Constructors

        protected ASTData()
        {
        }

        /// <summary>
        /// Empty URL or post data leave the fields null rather than overwriting them.
        /// </summary>
        protected ASTData(string aUrl, string aReadPostData)
        {
            try
            {
                WThread = new Common.WebThread();
                Client = new TcpClient();
                Params = new Dictionary<string, string>();
                ParamNames = new List<string>();

                if (!string.IsNullOrEmpty(aUrl))
                {
                    Url = aUrl;
                    WThread._URL = aUrl;
                }

                if (!string.IsNullOrEmpty(aReadPostData))
                {
                    ReadPostData = aReadPostData;
                }

                // events anhaengen
                WThread.OnCompleted += WThread_OnCompleted;
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTData->" + ex.Message);
            }
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~ASTData()
        {
            WThread = null;
        }
        #endregion

        #region Public Member
        public void OpenNewSocket(IPEndPoint ip)
        {
            try
            {
                // Connects on a separate thread so the caller is not blocked; Client is replaced
                // before the connection is made, so requests made in between use an unconnected
                // client. Connect errors happen on that thread and are logged there.
                var thread = new Thread(() =>
                {
                    try
                    {
                        Client = new TcpClient();
                        Client.Connect(ip);
                    }
                    catch (Exception threadEx)
                    {
                        Norlerex.DCON.Server.Logger.LogError("ASTData.OpenSocket->" + threadEx.Message);
                    }
                });

                thread.Start();
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTData.OpenSocket->" + ex.Message);
            }
        }

        public void CheckBusy()
        {
            // Callers rely on the exception to abort before a second request overlaps the running
            // one.
            if (true == WThread._IsBusy)
            {
                Logger.LogError("[ASTData.CheckBusy] HTTP-handler is busy!");
                throw new AccessViolationException("[ASTData.CheckBusy] HTTP-handler is busy!");
            }
        }

        /// <summary>
        /// Wait some time for loading the data
        /// </summary>
        public void WaitForLoaded(int ms)
        {
            int i = 0;
            // Polls up to 10 times, sleeping the full ms each time; WaitForLoaded(10000) can block
            // for about 100 s before the timeout exception.
            while (IsLoaded == false && i < 10)
            {
                Thread.Sleep(ms / 1);
                i++;
            }

            if (i >= 10)
            {
                throw new Exception("ASTData: WAIT TIMEOUT. Can't load Data.");
            }
        }

        /// <summary>
        /// sets synchrone flag of "datacomparator"
        /// </summary>
        public virtual void Load()
        {
            // uint.MaxValue for group and index means no specific group or index.
            Load(uint.MaxValue, uint.MaxValue);
        }

        /// <summary>
        /// sets synchrone flag of "datacomparator"
        /// </summary>
        /// <param name="aGroup">group what ist changed</param>
        /// <param name="aIndex">index of the group what is change</param>
        public virtual void Load(uint aGroup, uint aIndex)
        {
            try
            {
                // Cleared before the request so waits don't see the previous completion.
                IsLoaded = false;

                if (false == WThread._IsBusy)
                {
                    WThread.Request(Url, ReadPostData, ref Client);
                }
                else
                {
                    // Thrown and then caught and logged in this method, so callers are not told
                    // that the request was skipped.
                    throw new Exception("ASTData: HTTP-handler is busy!");
                }
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTData.Load->" + ex.Message);
            }
        }

        /// <summary>
        /// Upload new Data (Curves, Parameters or complete images)
        /// </summary>
        /// <param name="sPath">path where the File is</param>
        public virtual void Send(string sPath)
        {
            try
            {
                if (false == WThread._IsBusy)
                {
                    // Uploads to the post data path using the form field name "ulfile"; failures
                    // are only logged.
                    WThread.Upload(ReadPostData, sPath, "ulfile");
                }
                else
                {
                    throw new Exception("ASTData: HTTP-handler is busy!");
                }
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTData.Send->" + ex.Message);
            }
        }

        /// <summary>
        /// Read "1" of all values from any Type
        /// </summary>
        /// <param name="aPar"></param>
        /// <returns>by request value of variable "aPar"</returns>
        public virtual string Read(string aPar)
        {
            try
            {
                // Check whether the Handler is busy
                if (true == WThread._IsBusy)
                {
                    throw new Exception("ASTData: HTTP-handler is busy!");
                }

                // send only one request. result saved in "Params" wrapper
                if (false == IsLoaded)
                {
                    WThread.Request(Url, ReadPostData, ref Client);
                }

                try
                {
                    // A missing key throws and ends as an empty return, so empty means either no
                    // value or a failure.
                    return Params[aPar];
                }
                catch
                {
                    throw new Exception("ASTData: Cannot read parameters");
                }
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTData.Read->" + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Read Value "x"-times
        /// </summary>
        /// <param name="aPar"></param>
        /// <param name="aReload"></param>
        /// <returns>by request value of "aPar"</returns>
        public virtual string Read(string aPar, bool aReload)
        {
            try
            {
                // Check whether the Handler is busy
                if (true == WThread._IsBusy)
                {
                    throw new Exception("ASTData: HTTP-handler is busy!");
                }

                // send only one request
                if (true == aReload)
                {
                    // Forces the next Read to request again instead of using the cache.
                    IsLoaded = false;
                }

                return Read(aPar);
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTData.Read->" + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Write a value to the controller
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual AdsErrorCode WriteValue(ST_StringKeyValuePair data)
        {
            throw new NotSupportedException("ASTData.WriteValue is not defined for all AST Controllers. Function must be overloaded in derived class.");
        }
        #endregion

        /// <summary>
        /// Read was complete and no error so parse the parameters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WThread_OnCompleted(object sender, ASTHttpEventArgs e)
        {
            try
            {
                // On failure IsLoaded stays false, so a waiting caller keeps polling until its
                // timeout.
                if (GetWebPage.ErrorCode.eOk != e.Error)
                {
                    Logger.LogError("[ASTData] Http Request failed");
                    IsLoaded = false;
                }
                else // OK !!!
                {
                    Convert(e.MS);
                    // Set after Convert, so waiters only see true once the data has been parsed.
                    IsLoaded = true; // true means Acces last Data without GetWepPage.Read again
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("[ASTData.WThread_OnCompleted] Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// Parse Value form HTTP-Response
        /// </summary>
        /// <param name="aKey">parameter</param>
        /// <param name="aSearch">http-response</param>
        /// <param name="aEndDel">delimiter for the end</param>
        /// <returns>parsed value</returns>
        protected virtual string GetKeyValue(string aKey, string aSearch, string aEndDel)
        {
            try
            {
                string result = string.Empty;
                int startKey = aSearch.IndexOf(aKey, StringComparison.CurrentCulture);

                if (-1 == startKey)
                {
                    return result;
                }

                // copy
                int endKey = aSearch.IndexOf(aEndDel, startKey + aKey.Length, StringComparison.CurrentCulture);
                if (-1 != endKey)
                {
                    result = aSearch.Substring(startKey + aKey.Length, endKey - startKey - aKey.Length);
                }

                return result;
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTData.GetKeyValue->" + ex.Message);
                return string.Empty;
            }
        }

        protected static string HtmlToString(Stream s)
        {
            try
            {
                // read out
                if (true == s.CanSeek)
                {
                    // Rewinds because the stream may still be positioned at its end after being
                    // written.
                    s.Seek(0, SeekOrigin.Begin);
                }

                // only readable streams
                if (false == s.CanRead)
                {
                    return string.Empty;
                }

                // Disposing the reader also closes the given stream.
                using (StreamReader sRead = new StreamReader(s, Encoding.UTF8))
                {
                    return sRead.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTData.HtmlToString->" + ex.Message);
                return string.Empty;
            }
        }

        protected static void SaveDataJson(uint aGroup, uint aIndex, Dictionary<string, object> list, string fileNamePart)
        {
            // Serializes on the calling thread, so later changes to the list do not affect the
            // file; only the values are written, without keys.
            String json = JsonConvert.SerializeObject(list.Values, Formatting.Indented);

            // json
            Task.Run(() =>
            {
                // Do not execute if NO data is avaiable !!!
                if (uint.MaxValue == aGroup || uint.MaxValue == aIndex)
                {
                    return;
                }

                uint slot = GetSlotFromGroupIndex(aGroup);
                string fileName = Path.Combine(DataJsonTargetFolder, string.Format("Slot_{0}-{1}.json", slot, fileNamePart));

                // create path
                if (false == Directory.Exists(Path.GetDirectoryName(fileName)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName) ?? DataJsonTargetFolder);
                }

                // create or overwrite
                using (var fs = File.Open(fileName, FileMode.Create))
                {
                    // Runs on a pool task; exceptions here are not seen by the caller.
                    GetWebPage.Write(fs, json);
                }
            });
        }

        /// <summary>
        /// Slot Number from variable Index
        /// </summary>
        /// <param name="aGroup"></param>
        /// <returns>slotnumber.</returns>
        private static uint GetSlotFromGroupIndex(uint aGroup)
        {
            // If bits 12–15 are set they give the slot, e.g. 0x3005 gives slot 3; otherwise the
            // group itself is used, e.g. 5 gives 5.
            if (0 < ((aGroup & 0xf000)/0x1000))
            {
                return (aGroup & 0xf000) / 0x1000;
            }

            return aGroup;
        }

        protected abstract void Convert(MemoryStream ms);

        private static readonly string DataJsonTargetFolder = Path.Combine(Tools.ApplicationPath, @"Data");

        /// <summary>
        /// Dispose class data...
        /// </summary>
        private bool IsAlreadyDisposed = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless.
            if (true == IsAlreadyDisposed)
            {
                return;
            }

            if (disposing == true)
            {
                // Disposes only the current Client; clients replaced by OpenNewSocket are not
                // disposed here.
                Client.Dispose();
            }

            IsAlreadyDisposed = true;
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
