using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net.Sockets;

namespace Norlerex.Common
{
  /// <summary>
  /// Request and Upload run on the calling thread. _IsBusy is set only for the duration of a call.
  /// </summary>
  public class WebThread
  {

    public bool _IsBusy = false;
    public string _URL;
    public string _PostData;
    public byte[] site;

    public delegate void CompleteDelegate(Object sender, ASTHttpEventArgs e);
    public event CompleteDelegate OnCompleted;

    /// <summary>
    /// The handler receives a null sender. Its exceptions are logged and not passed on. _IsBusy is
    /// cleared before the handler runs, so the handler can start another call.
    /// </summary>
    private void Completed(ASTHttpEventArgs e)
    {
      try
      {
        _IsBusy = false;
        if (OnCompleted!=null)
          OnCompleted(null, e);
        return;
      }
      catch(Exception err)
      {
          FormFunctions.LoggerItemAddEx("[WebThread.Completed] Exception:" + err.Message, LogMessageType.Error);
          return;
      }
      finally
      {
          _IsBusy = false;
      }
    }
        

    public void Request(string aURL, string aPostData, ref TcpClient socket)
    {
        try
        {
            _IsBusy = true;
            // "?" is appended even when aPostData is empty. ReadUrl returns an empty array on
            // failure, so failures reach the handler as an empty site with code 0.
            site = GetWebPage.ReadUrl(aURL + "?" + aPostData, "", GetWebPage.HttpType.Get, ref socket);

            if (site != null)
            {
                Completed(new ASTHttpEventArgs("", (int)GetWebPage.ErrorCode.eOk, false, site));
            }
            else
            {
                Completed(new ASTHttpEventArgs("", (int)GetWebPage.ErrorCode.eNoData, false, site));
            }
        }
        catch (Exception err)
        {
            FormFunctions.LoggerItemAddEx("[WebThread.Request] Exception: " + err.Message, LogMessageType.Error);
            _IsBusy = false;
        }
    }

    /// <summary>
    /// aParam has the form "k1=v1&amp;k2=v2". A pair without exactly one "=" returns without
    /// raising OnCompleted and leaves _IsBusy true. An empty aParam counts as such a pair.
    /// </summary>
    public void Upload(string aParam, string sPath, string nameOfHtmlInputField = "ulfile")
    {
      try
      {
        _IsBusy = true;
        var nvc = new NameValueCollection();
        var lPart = new List<GetWebPage.PartData>();
        GetWebPage.PartData part;
        var aParams = aParam.Split('&');
        foreach (var param in aParams)
        {
            var keyValue = param.Split('=');
            if (keyValue.Length != 2)
            {
                FormFunctions.LoggerItemAddEx("[WebThread.Upload] Invalid web parameters: " + aParam, LogMessageType.Error);
                return;
            }

          part = new GetWebPage.PartData(true);

          part.Name = "\"" + keyValue[0] + "\"";
          part.content = new MemoryStream();
          part.content.Write(keyValue[1]);
          part.content_length = Convert.ToString(part.content.Length);
          lPart.Add(part);
          nvc.Add(keyValue[0], keyValue[1]);
        }
        part = new GetWebPage.PartData(true);
        // The trailing ";" separates the name from the "filename=" parameter that PartStream
        // writes next.
        part.Name = "\"" + nameOfHtmlInputField + "\";";
        part.filename = "\"" + Path.GetFileName(sPath) + "\"";
        part.contenttyp = "application/octet-stream";


        using (var fs = new FileStream(sPath, FileMode.Open, FileAccess.Read,
            FileShare.Read))
        {
          // The whole file is held in memory.
          byte[] data = new byte[fs.Length];
          fs.Read(data, 0, data.Length);
          part.content = new MemoryStream(data);
        }

        lPart.Add(part);

        // The target comes from _URL, which must be set beforehand and hold an IP host. The
        // response, headers included, goes to the handler.
        using (var toHost = GetWebPage.SendFile(_URL, lPart))
        {
          // This is raised even when SendFile failed, because SendFile logs errors and
          // returns an empty stream; the handler then gets no data.
          Completed(new ASTHttpEventArgs("", (int)GetWebPage.ErrorCode.eOk, false, toHost.ToArray()));
        }
            }
            catch (Exception err)
      {
          FormFunctions.LoggerItemAddEx("[GetWebPage.Upload] " + err.Message, LogMessageType.Error);
          _IsBusy = false;
      }

    }
  }
}
