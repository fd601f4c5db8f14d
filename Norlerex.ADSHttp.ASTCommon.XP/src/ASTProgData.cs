/*
 * Writes controller programs over HTTP through WThread.Request and turns the response stream into
 * text in Html. Write succeeds only when that text starts with "0". Read and Load are not
 * implemented and only log.
 */
using System;
using System.IO;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.ASTCommon.XP
{

	public class ASTProgData : ASTData, IASTProgData
	{
		/// <summary>
		/// Post-body prefix for program writes, kept apart from the read post data handed to
		/// ASTData.
		/// </summary>
		private string writePostData;

		protected ASTProgData()
		{
		}

		public ASTProgData(String aURL, String aReadPostData, String aWritePostData)
			: base(aURL, aReadPostData)
		{
			writePostData = aWritePostData;
		}

		#region Overrides

		public virtual bool Write(int aProgNo, string aProg)
		{
			try
			{
				bool result = false;
				// Preset to a non-empty value so that, if no response replaces it, the "0" check
				// below fails.
				Html = @"FEHLER";

				CheckBusy();

				// The body is writePostData + "&program=" + number + "&" + aProg; for example,
				// program 3 gives "...&program=3&" followed by the program text.
				WThread.Request(
					Url,
					writePostData + @"&program=" + aProgNo.ToString() + @"&" + aProg,
					ref Client
					);
				WaitForLoaded(10000);

				if (String.IsNullOrEmpty(Html))
					return false;
				if (Html.IndexOf("0", StringComparison.Ordinal) == 0)
					result = true;

				return result;
			}
			catch (Exception ex)
			{
				Logger.LogError(@"ASTProgData.Write->" + ex.Message);
				return false;
			}
		}

		public override string Read(string aPar)
		{
			try
			{
				throw new NotImplementedException();
			}
			catch (Exception ex)
			{
				Logger.LogError(@"ASTProgData.Read->" + ex.Message);
				return String.Empty;
			}
		}

		public override void Load()
		{
			try
			{
				throw new NotImplementedException();
			}
			catch (Exception ex)
			{
				Logger.LogError(@"ASTProgData.Load->" + ex.Message);
			}
		}

		#endregion Overrides

		protected override void Convert(MemoryStream ms)
		{
			try
			{
				Html = HtmlToString(ms);
			}
			catch (Exception ex)
			{
				Logger.LogError(@"ASTProgData.Convert->" + ex.Message);
			}
		}
	}
}
