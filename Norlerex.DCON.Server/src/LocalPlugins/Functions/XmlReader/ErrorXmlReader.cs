/*
 * Looks up error message text in an Xml file for a PLC. Define decodes a fixed-size binary
 * structure into FileName, Prefix and Language, which the instance keeps. Retrieve then scans that
 * file with a forward-only reader for a text element whose prefix and id match, and steps into its
 * child element named after the language. It returns that element's CDATA. Failures are logged and
 * become an empty string or an ADS error code rather than exceptions.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using Norlerex.DCON.Common.LocalPlugins.Structs.XmlReader;
using TwinCAT.Ads;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.XmlReader
{
    public sealed class ErrorXmlReader
    {
        private const string ATTR_TEXT = "text";
        private const string ATTR_PREFIX = "prefix";
        private const string ATTR_ID = "id";
        public string FileName { get; set; }
        public string Prefix { get; set; }
        public string Language { get; set; }


        /// <summary>
        /// Calling Retrieve before Define leaves Language null; ToUpperInvariant then throws inside
        /// the inner try, and the result is an empty string.
        /// </summary>
        public string Retrieve(uint messageNumber)
        {
            try
            {
                var errorMessage = string.Empty;
                try
                {
                    // A missing file is logged and answered with an empty string rather than an
                    // exception.
                    if (!System.IO.File.Exists(FileName))
                    {
                        Norlerex.FormFunctions.LoggerItemAddEx(string.Format(CultureInfo.InvariantCulture, "[ErrorXmlReader.Retrieve] The file '{0}' does not exist!", FileName), LogMessageType.Error);
                        return errorMessage;
                    }

                    errorMessage = ParseXmlFile(messageNumber);
                }
                catch (Exception e)
                {
                    Logger.LogError("[ErrorXmlReader.Retrieve] Exception:" + e.Message);
                    errorMessage = string.Empty;

                }
                return errorMessage;

            }
            catch (Exception ex)
            {
                Logger.LogError("[ErrorXmlReader.Retrieve] Exception:" + ex.Message);
                
                return string.Empty;
            }

        }

      


        private string ParseXmlFile(uint messageNumber)
        {
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(FileName))
            {

                var strMessageNumber = messageNumber.ToString(CultureInfo.InvariantCulture);

                // Three flags drive the scan: find the matching text element, then the language
                // element inside it, then its content; connect marks that the text element ended
                // without the language.
                bool connect = false;
                var foundMessageNumber = false;
                var foundLanguage = false;


                string strLanguage = Language.ToUpperInvariant();
                while (reader.Read() && !connect)
                {
                    if (!foundMessageNumber)
                    {
                        // Prefix and id are compared as exact strings, so message number 42
                        // matches id="42" but not id="042".
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == ATTR_TEXT && reader.HasAttributes && reader.GetAttribute(ATTR_PREFIX) == Prefix &&
                            reader.GetAttribute(ATTR_ID) == strMessageNumber)
                        {
                            foundMessageNumber = true;
                        }
                    }
                    else if (!foundLanguage)
                    {
                        // Only the language element name is compared case-insensitively: Language
                        // en matches <EN> and <En>.
                        if (reader.NodeType == XmlNodeType.Element && reader.Name.ToUpperInvariant() == strLanguage)
                        {
                            foundLanguage = true;
                        }
                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name == ATTR_TEXT)
                        {
                            connect = true;

                        }
                    }
                    else
                    { 
                        // Only a CDATA node is returned; plain text is skipped, and the next end
                        // element, usually the closing language element, ends the search with an
                        // empty result.
                        if (reader.NodeType == XmlNodeType.CDATA)
                        {
                            return reader.Value;
                        }

                        if (reader.NodeType == XmlNodeType.EndElement)
                        {

                            break;

                        }
                    }
                }
            }   
            return string.Empty;
        }

        public AdsErrorCode Define(byte[] buffer)
        {


            try
            {
                // The buffer must be exactly the marshalled size of XmlReaderDataFromPlc;
                // otherwise it is rejected with DeviceInvalidSize and the current settings stay
                // unchanged.
                if (buffer.Length != Marshal.SizeOf(typeof(XmlReaderDataFromPlc)))

                {
                    string Message = string.Format(CultureInfo.InvariantCulture, "[ErrorXmlReader.Define] (buffer='{0}') ;  Wrong data length!", Norlerex.Common.ByteFunctions.BarraytoS(buffer));
                    Norlerex.FormFunctions.LoggerItemAddEx(Message, LogMessageType.Error);
                    return AdsErrorCode.DeviceInvalidSize;
                }



                var xmlReaderDataFromPlc = buffer.ToStructureVerifyPackMode<XmlReaderDataFromPlc>("Define");

                // All three settings are replaced together, so later Retrieve calls use only the
                // latest definition.
                FileName = xmlReaderDataFromPlc.FileName;
                Prefix = xmlReaderDataFromPlc.Prefix;
                Language = xmlReaderDataFromPlc.Language;

                string Message2 = string.Format(CultureInfo.InvariantCulture, "[ErrorXmlReader.Define] FileName='{0}' Prefix='{1}' Language='{2}'", FileName, Prefix, Language);
                Norlerex.FormFunctions.LoggerItemAddEx(Message2, LogMessageType.Information);

            

                return AdsErrorCode.NoError;


            }

            catch (Exception e)
            {
                // Any failure while decoding or logging becomes GeneralDeviceError instead of an
                // exception to the caller.
                Logger.LogError("[ErrorXmlReader.Define] Exception:" + e.Message);

                return AdsErrorCode.GeneralDeviceError;
            }

        }
    }
}
