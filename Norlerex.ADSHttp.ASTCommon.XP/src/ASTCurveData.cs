/*
 * Downloads curve data from the controller over HTTP and writes the raw response to a file. Save
 * decodes the type code and appends a format suffix to the request body. It fills an optional
 * placeholder with the SD number, then starts the request through the base class and waits. For a
 * successful response, the base completion handler calls Convert, which writes the stream to
 * FilePath and sets Result; Save returns that flag. The request body is restored after each
 * attempt, so one instance can serve repeated saves.
 */
using System;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    /// <summary>
    ///  get curves
    /// </summary>
    public class ASTCurveData : ASTData, IASTCurveData
    {
        #region Constructor
        protected ASTCurveData() : base()
        {
        }

        public ASTCurveData(string aURL, string aReadPostData)
            : base(aURL, aReadPostData)
        {
        }
        #endregion

        /// <summary>
        /// binary | csv | short csv
        /// </summary>
        public enum type : int
        {
            eBinary             = 0x0000,
            eCSV                = 0x0001,
            eCSVShort           = 0x0002
        };

        public enum SDNr
        {
            eSD1 = 10,
            eSD2 = 20,
            eSD3 = 30,
            eSD4 = 40
        }

        protected string FilePath;
        protected bool Result;

        /// <summary>
        /// Save curves to a file
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="typ"> Coding of the file type in Bits 0-3 [0x0: binary, 0x1: csv, 0x2: short csv] Bits 4-7 [0x10: sd1, 0x20: sd2, 0x30: sd3, 0x40: sd4]</param>
        /// <returns></returns>
        public virtual bool Save(string sPath, uint typ)
        {
            try
            {
                FilePath = sPath;

                // expects result
                Result = false;

                // The low nibble selects the format and the next nibble the SD number. For
                // example, typ 0x21 gives fileType 1 (csv) and filePattern 0x20.
                uint fileType = typ & 0xF;
                uint filePattern = typ & 0xF0;

                // Kept so that the suffix and placeholder changes below last for this one request
                // only.
                var old = ReadPostData;

                // translate myself
                switch ((type)fileType)
                {
                    case type.eBinary:
                        ReadPostData += "bin";
                        break;
                    case type.eCSV:
                        ReadPostData += "csv";
                        break;
                    case type.eCSVShort:
                        ReadPostData += "comp";
                        break;
                    // Format codes 3 to 15 send nothing and return false.
                    default:
                        ReadPostData = old;
                        return Result;
                }

                // The SD number is filled in only when the body has a brace after its first
                // character. With typ 0x21, a body containing {0} gets 2 in its place, plus the
                // csv suffix. Other filePattern values leave the placeholder unchanged.
                if (0 < ReadPostData.IndexOf("{"))
                {
                    switch (filePattern)
                    {
                        case 0x10:
                            ReadPostData = string.Format(ReadPostData, "1");
                            break;
                        case 0x20:
                            ReadPostData = string.Format(ReadPostData, "2");
                            break;
                        case 0x30:
                            ReadPostData = string.Format(ReadPostData, "3");
                            break;
                        case 0x40:
                            ReadPostData = string.Format(ReadPostData, "4");
                            break;
                    }
                }

                try
                {
                    // Check whether the Handler is busy
                    CheckBusy();

                    Load();

                    // warten bis daten geholt
                    WaitForLoaded(10000);
                }
                catch
                {
                    // A busy handler, a timeout and any other failure here all surface with this
                    // one message. The outer catch logs it and returns false.
                    throw new Exception("ASTCurveData: HTTP-handler is busy!");
                }
                finally
                {
                    // Runs on success and on failure, so the next Save starts from the unmodified
                    // body.
                    ReadPostData = old;
                }

                // Convert set Result during the wait; it is still false if no successful response
                // arrived.
                return Result;
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTCurveData.Save->" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the whole stream to FilePath, not only from its current position.
        /// </summary>
        protected override void Convert(System.IO.MemoryStream ms)
        {
            try
            {
                string root = System.IO.Path.GetDirectoryName(FilePath);
                if (!System.IO.Directory.Exists(root))
                {
                    // The folder is created when missing, so a save into a new folder does not
                    // fail.
                    System.IO.Directory.CreateDirectory(root);
                }

                // FileMode.Create overwrites an existing file of the same name.
                using (var fs = System.IO.File.Open(FilePath, System.IO.FileMode.Create))
                {
                    ms.WriteTo(fs);
                }

                Result = true;
            }
            catch (Exception ex)
            {
                Norlerex.DCON.Server.Logger.LogError("ASTCurveData.Convert->" + ex.Message);
                // Save then returns false, because this flag is what it reports.
                Result = false;
            }
        }
    }
}
