/*
 * Serves index-group/index-offset requests for a screw controller reached over HTTP by routing
 * them to per-feature handler objects. The handler properties have protected setters and are
 * assigned in derived classes; when most of them are null, their requests return
 * ADSERR_DEVICE_SRVNOTSUPP or a similar code instead of running. Load pre-reads version, tool and
 * system data in parallel. Read returns values by numeric index, ReadByString returns them by
 * parameter name, and Write decodes the byte payload and passes it to a private Handle method for
 * each group. Load, Read, ReadByString and Write log any exception they catch and return
 * E_DEVICE_ERROR.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;

using Norlerex.ADSHttp.ASTCommon.XP.AST10;
using Norlerex.ADSHttp.ASTCommon.XP.AST12;
using Norlerex.ADSHttp.ASTCommon.XP.Functions.ProgramInfo;
using Norlerex.ADSHttp.ASTCommon.XP.Internal;
using Norlerex.ADSHttp.ASTCommon.XP.Structs;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.Fieldbus;

using Norlerex.Common;

using Norlerex.DCON.Common.Infrastructure;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Structs;
using Norlerex.DCON.Server.Utilities;

using Newtonsoft.Json;


namespace Norlerex.ADSHttp.ASTCommon.XP
{
	/// <summary>
	/// ASTDevice class
	/// </summary>
	public abstract class ASTDevice
    {
        /// <summary>
        /// Full CGI read endpoint built by the constructor, distinct from Url, which keeps the
        /// lowered base address without the path suffix.
        /// </summary>
        protected string _url;

		/// <summary>
		/// Parameter name tables that this class only reads; GetVersionParName, GetToolParName and
		/// GetSystemParName treat them as 1-based, so ADS index 1 maps to element 0.
		/// </summary>
		protected string[] VersionParams;
		protected string[] ToolParams;
		protected string[] SystemParams;

		/// <summary>
		/// Set by SetSlot and overwritten by Load(MessageBuffer) from each incoming message, so it
		/// reflects the slot of the last load request.
		/// </summary>
		public uint Slot { get; private set; }

		public string Url { get; protected set; }
		protected bool IsUnitTestRunning { get; set; }

		/// <summary>
		/// default c'tor
		/// </summary>
		protected ASTDevice()
		{
		}

		/// <summary>
		/// c'tor
		/// </summary>
		/// <param name="aUrl">device URL</param>
		protected ASTDevice(string aUrl)
		{
            try
            {
				// url
                _url = (aUrl + "/cgi-bin/cgiread").ToLower(CultureInfo.InvariantCulture);
                // The prefix is added unless "http:" sits at position 0; a scheme anywhere else
                // still receives the prefix.
                if (_url.IndexOf("http:", StringComparison.InvariantCultureIgnoreCase) != 0)
                    _url = "http://" + _url;

				Url = aUrl?.ToLower();
			}
			catch(Exception ex)
			{
                Logger.LogError($"[ASTDevice] init{ex.Message}");
            }
		}

		protected void SetSlot(uint slot)
		{
			this.Slot = slot;
		}

		/// <summary>
		/// Each handler below is virtual with a protected setter, and null means the device does
		/// not offer that feature; the dispatch methods test for null before most calls.
		/// </summary>
		public virtual ASTVersionData versionData { get; protected set; }
		public virtual ASTToolData toolData { get; protected set; }
		public virtual ASTToolState toolState { get; protected set; }
		public virtual ASTLicenceReader licenceReader { get; protected set; }
		public virtual AST10SystemData systemData { get; protected set; }
		public virtual ASTReadTimeData readtimeData { get; protected set; }
		public virtual ASTSetTimeData settimeData { get; protected set; }
		public virtual ASTProgData progData { get; protected set; }
		public virtual ASTActualData actualData { get; protected set; }
		public virtual ASTCurveData curveData { get; protected set; }
		public virtual ASTBackupScrewProgs backupScrewProgs { get; protected set; }
		public virtual ASTFieldBusSetting fieldbusSettings { get; protected set; }
		public virtual AstRestoreDefaultSettings RestoreSettings { get; protected set; }
		public virtual ASTBackupSysSettings backupSysSettings { get; protected set; }
		public virtual ASTBackupSysSettings backupSysSettingsUserDefiend { get; protected set; }
		public virtual AST10RestoreScrewProgs restoreScrewProgs { get; protected set; }
		public virtual AST10DeleteAllScrewProgs deleteAllScrewProgs { get; protected set; }
		public virtual AST10SpecialLimitData specialLimitData { get; protected set; }
		public virtual ASTGetProgramInfo GetProgramInfo { get; protected set; }
		public virtual ASTGetProgramInfoEx GetProgramInfoEx { get; protected set; }
		public virtual ASTCreateSystemImage createSystemImage { get; protected set; }
		public virtual ASTRestartDevice RestartDevice { get; protected set; }
		public virtual ASTGeneralSettings GeneralSettings { get; protected set; }
		public virtual AstToolCalibration ToolCalibration { get; protected set; }
		public virtual ASTAuthenticate Authenticate { get; protected set; }
		public virtual ASTNoLoadCurrentAdjustment NoLoadCurrentAdjustment { get; protected set; }

		/// <summary>
		/// destructor
		/// </summary>
		~ASTDevice()
		{
            try
            {
                versionData = null;
                toolData = null;
                toolState = null;
                licenceReader = null;
                systemData = null;
                readtimeData = null;
                settimeData = null;
                progData = null;
                actualData = null;
                curveData = null;
                backupScrewProgs = null;
                fieldbusSettings = null;
                RestoreSettings = null;
                backupSysSettings = null;
                backupSysSettingsUserDefiend = null;
                restoreScrewProgs = null;
                deleteAllScrewProgs = null;
                specialLimitData = null;
                GetProgramInfo = null;
                GetProgramInfoEx = null;
                createSystemImage = null;
                RestartDevice = null;
                GeneralSettings = null;
                ToolCalibration = null;
            }
            catch (Exception ex)
            {
                Logger.LogError(
                    $"ASTDevice destructor->{ex.Message}");
            }
		}

		/// <summary>
		/// Load groups
		/// </summary>
		/// <param name="msg">group/index object</param>
		/// <returns>result code</returns>
		public AdsErrorCode Load(MessageBuffer msg)
		{
		    // Creates the three loads as cold tasks, starts them in parallel and blocks until all
		    // of them finish. The per-group result codes from the private Load are discarded, so
		    // OK only means the three loads ran to completion.
		    try
			{
                Slot = msg.slot;

                var t1 = new Task(() => { Load(msg.indexGroup, AST_ReadOffsets.IndexOffset_Read_VersionData); });	// version
			    var t2 = new Task(() => { Load(msg.indexGroup, AST_ReadOffsets.IndexOffset_Read_ToolData); });	// tool
			    var t3 = new Task(() => { Load(msg.indexGroup, AST_ReadOffsets.IndexOffset_Read_SystemData); });	// system

				Task[] tasks = { t1, t2, t3 };

				Parallel.ForEach(tasks, (task) => { task.Start(); });
                // RunSync lets this synchronous method wait on Task.WhenAll. The private Load
                // catches its own exceptions, so WhenAll normally completes without a fault.
                AsyncHelper.RunSync(() => Task.WhenAll(tasks));
                return AdsErrorCode.OK;
            }
            catch (Exception ex)
            {
                Logger.LogError($"ASTDevice.Load->{ex.Message}");
                return AdsErrorCode.E_DEVICE_ERROR;
            }
		}

		/// <summary>
		/// Load one group
		/// </summary>
		/// <param name="aGroup">ADS group</param>
		/// <param name="aIndex">ADS index</param>
		/// <returns>result code</returns>
		private AdsErrorCode Load(uint aGroup, uint aIndex)
		{
		    // Only groups whose bits 0–11 and 16–19 are all zero are accepted. Bits 12–15 and
		    // anything above bit 19 are ignored. For example, 0x2000 & 0xF0FFF is 0 and is
		    // accepted, while 0x0001 stays 1 and returns ADSERR_DEVICE_SRVNOTSUPP.
		    try
		    {
				AdsErrorCode rc = AdsErrorCode.OK;

				uint wGroup = aGroup & 0xF0FFF;

				if (wGroup == 0x0000)
					switch (aIndex)
						{
							case AST_ReadOffsets.IndexOffset_Read_VersionData:	// version
								// A null versionData is reported with ADSERR_CLIENT_SYNCINTERNAL.
								// Null toolData or systemData are skipped silently and still
								// return OK.
								if(versionData == null)//if init failed
									rc = AdsErrorCode.ADSERR_CLIENT_SYNCINTERNAL;
								versionData?.Load(aGroup, aIndex);
								break;

							case AST_ReadOffsets.IndexOffset_Read_ToolData:	// tool
								toolData?.Load(aGroup, aIndex);
								break;

						    case AST_ReadOffsets.IndexOffset_Read_SystemData:	// system
								systemData?.Load(aGroup, aIndex);
								break;

							default:
								rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
								break;
						}
				else
					rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;

				return rc;
		    }
		    catch (Exception ex)
		    {
		        Logger.LogError("[ASTDevice.Load] Exception: " + ex.Message);
		        if (ex.InnerException != null)
		        {
		            Logger.LogDebug("[ASTDevice.Load] InnerException: " + ex.InnerException.Message);
		        }
		        return AdsErrorCode.E_DEVICE_ERROR;
		    }
		}

		/// <summary>
		/// Get version parameter name
		/// </summary>
		/// <param name="aIndex">ADS index</param>
		/// <returns>parameter name</returns>
		protected string GetVersionParName(uint aIndex)
		{
		    // Valid indices run from 1 to VersionParams.Length. Index 0 or an index past the end
		    // yields an empty name, which Read turns into ADSERR_DEVICE_SYMBOLNOTFOUND. A null
		    // table throws into the catch and returns "-1", which callers see as a non-empty name.
		    try
		    {
		        string parName = string.Empty;

		        if (aIndex >= 1 && aIndex <= VersionParams.Length)
		            parName = VersionParams[aIndex - 1];
		        return parName;
		    }
		    catch (Exception ex)
		    {
		        Logger.LogError($"ASTDevice.GetVersionParName->{ex.Message}");
		        return "-1";
		    }
		}

		/// <summary>
		/// Get tool parameter name
		/// </summary>
		/// <param name="aIndex">ADS index</param>
		/// <returns>parameter name</returns>
		protected string GetToolParName(uint aIndex)
		{
		    // Same 1-based lookup as GetVersionParName, over ToolParams; out-of-range gives an
		    // empty string and an exception gives "-1".
		    try
		    {
		        string parName = string.Empty;

		        if (aIndex >= 1 && aIndex <= ToolParams.Length)
		            parName = ToolParams[aIndex - 1];

		        return parName;
		    }
		    catch (Exception ex)
		    {
		        Logger.LogError($"ASTDevice.GetToolParName->{ex.Message}");
		        return "-1";
		    }
		}

		/// <summary>
		/// Get system parameter name
		/// </summary>
		/// <param name="aIndex">ADS index</param>
		/// <returns>parameter name</returns>
		protected string GetSystemParName(uint aIndex)
		{
		    // Same 1-based lookup over SystemParams, shared by Read and the SetSystemData write
		    // path.
		    try
		    {
		        string parName = string.Empty;

		        if (aIndex >= 1 && aIndex <= SystemParams.Length)
		            parName = SystemParams[aIndex - 1];

		        return parName;
		    }
		    catch (Exception ex)
		    {
		        Logger.LogError("ASTDevice.GetSystemParName->" + ex.Message);
		        return "-1";
		    }
		}

		/// <summary>
		/// Controller type
		/// </summary>
		/// <value>controller type</value>
		public virtual string Type
		{
			get
			{
				// Takes the five characters after the last dot of the runtime type name. For
				// example, "A.B.AST12Device" yields "AST12". A class name shorter than five
				// characters makes Substring throw.
				string result = GetType().ToString();
				return result.Substring(result.LastIndexOf(".", StringComparison.Ordinal) + 1, 5); // classname is 5 characters long
			}
		}

		/// <summary>
		/// Read groups
		/// </summary>
		/// <param name="aGroup">ADS group</param>
		/// <param name="aIndex">ADS index</param>
		/// <param name="result">output data</param>
		/// <returns>result code</returns>
		public virtual AdsErrorCode Read(uint aGroup, uint aIndex, out string result)
		{
		    // The group is masked with 0xFF0FFF, which clears bits 12–15 and everything above bit
		    // 23, so those bits do not affect the case chosen. Within the data cases, bits 8–11
		    // separate the plain read from its _withReload twin.
		    try
		    {
				AdsErrorCode rc = AdsErrorCode.OK;
				result = "";
				string parName;

				switch (aGroup & 0xFF0FFF)
				{

                    // Only index 1 queries the REST API licence. Any other index, or a null
                    // licenceReader, leaves res false and returns ADSERR_DEVICE_LICENSENOTFOUND
                    // with an error log.
                    case 0x05:   // licence state
					{
					    bool res = false;
						if (licenceReader != null)
						{
							if (aIndex == 1)
							{
								res = licenceReader.CheckIsRestApiLicenseAvailable();
							}
						}

						if (res)
						{
						    Logger.LogInformation(
						        $"License.Read({aIndex})-> REST-Api License is available");
                            rc = AdsErrorCode.OK;
						}
                        else
						{
                            Logger.LogError($"License.Read({aIndex})-> REST-Api License is NOT available");
							rc = AdsErrorCode.ADSERR_DEVICE_LICENSENOTFOUND;
						}
						break;
					}

				case AST_ReadOffsets.ReadDateTime:	// system time
					{
						string dateTimeString = string.Empty;
						// When readtimeData is null the string stays empty, so the length check
						// below replaces ADSERR_DEVICE_INVALIDACCESS with ADSERR_CLIENT_ERROR.
						if (readtimeData != null)
						{
							dateTimeString = readtimeData.ReadSystemTime();
						}
						else
						{
							rc = AdsErrorCode.ADSERR_DEVICE_INVALIDACCESS;
						}

						// Any time string shorter than 18 characters is rejected and result stays
						// "". A string of 18 or more characters is returned unchanged.
						if (dateTimeString.Length < 18)	// setTime needs 18 characters
						{
							rc = AdsErrorCode.ADSERR_CLIENT_ERROR;
						}
						else
						{
							result = dateTimeString;
						}
					}
					break;

                    
				case AST_ReadOffsets.ReadVersionData:
				case AST_ReadOffsets.ReadVersiondata_withReload:
					parName = GetVersionParName(aIndex);
					if (!string.IsNullOrEmpty(parName))
					{
						if (versionData != null)
						{
							// The reload flag is true only when bits 8–11 of the group equal the
							// _withReload constant exactly; the plain group passes false.
							result = versionData.Read(parName, (aGroup & 0xF00) == AST_ReadOffsets.ReadVersiondata_withReload);
                            Logger.LogDebug($"versionData.Read({aIndex})-> {result}");
                        }
						else
						{
							rc = AdsErrorCode.ADSERR_DEVICE_INVALIDACCESS;
						}
					}
					else
						rc = AdsErrorCode.ADSERR_DEVICE_SYMBOLNOTFOUND;
					break;

				case AST_ReadOffsets.ReadToolData:
				case AST_ReadOffsets.ReadToolData_withReload:
					parName = GetToolParName(aIndex);
					if (!string.IsNullOrEmpty(parName))
					{
						if (toolData != null)
						{
							result = toolData.Read(parName, (aGroup & 0xF00) == AST_ReadOffsets.ReadToolData_withReload);
                            Logger.LogDebug($"toolData.Read({aIndex})-> {result}");
						}
						else
						{
							rc = AdsErrorCode.ADSERR_DEVICE_INVALIDACCESS;
						}
					}
					else
						rc = AdsErrorCode.ADSERR_DEVICE_SYMBOLNOTFOUND;
					break;
				case AST_ReadOffsets.ReadSystemData:
				case AST_ReadOffsets.ReadSystemData_withReload:
					parName = GetSystemParName(aIndex);
					if (!string.IsNullOrEmpty(parName))
					{
						if (systemData != null)
						{
							result = systemData.Read(parName, (aGroup & 0xF00) == AST_ReadOffsets.ReadSystemData_withReload);
                            Logger.LogDebug($"systemData.Read({aIndex})-> {result}");
						}
						else
						{
							// Unlike the version and tool cases, a missing systemData handler is
							// reported as ADSERR_DEVICE_SRVNOTSUPP rather than
							// ADSERR_DEVICE_INVALIDACCESS.
							rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
						}
					}
					else
						rc = AdsErrorCode.ADSERR_DEVICE_SYMBOLNOTFOUND;
					break;
                        
                    // Fieldbus Settings read
				case AST_ReadOffsets.ReadFieldbusSetting:
                    // A read is refused with ADSERR_DEVICE_NOTREADY while a fieldbus write is in
                    // progress. Otherwise the settings are returned as a Json.NET serialized
                    // object.
                    if (fieldbusSettings.IsFieldBusWriting())
					{
						Logger.LogError("[ASTDevice.Write] write fieldbus settings. Fieldbus modul is already written.");
						rc = AdsErrorCode.ADSERR_DEVICE_NOTREADY;
						break;
					}
					FieldBusSettings fieldBusSet = fieldbusSettings.ReadFieldBusSetting();
					result = JsonConvert.SerializeObject(fieldBusSet);
					break;

				case AST_ReadOffsets.ReadActualData:	// actual data
					if (actualData != null)
					{
						// The index is passed as an invariant decimal string, so 12 becomes "12",
						// and reload is always requested.
						result = actualData.Read(aIndex.ToString(CultureInfo.InvariantCulture), true);
					}
					else
					{
						rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					}
					break;

				case AST_ReadOffsets.ReadSpecialProgramData:	// special limit data
					if (specialLimitData != null)
					{
						result = specialLimitData.Read(aIndex.ToString(CultureInfo.InvariantCulture), true);
					}
					else
					{
						rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					}
					break;

				default:
					rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					break;
				}
		        return rc;
		    }
		    catch (Exception ex)
		    {
		        Logger.LogError("[ASTDevice.Read] Exception: " + ex.Message);
		        if (ex.InnerException != null)
		        {
		            Logger.LogDebug("[ASTDevice.Read] InnerException: " + ex.InnerException.Message);
		        }
		        result = string.Empty;
		        return AdsErrorCode.E_DEVICE_ERROR;
		    }
		}

		/// <summary>
		/// Read group by parameter name
		/// </summary>
		/// <param name="aGroup">ADS group</param>
		/// <param name="parameterName">parameter name</param>
		/// <param name="result">output data</param>
		/// <returns>result code</returns>
		public virtual AdsErrorCode ReadByString(uint aGroup, string parameterName, out string result)
		{
		    // Unlike Read, the group is normalized through SlotIndependentValue, and the reload
		    // variant is detected with EqualsSlotIndependent instead of the 0xF00 bit test.
		    try
		    {
		        AdsErrorCode rc = AdsErrorCode.OK;
				result = string.Empty;

				switch (aGroup.SlotIndependentValue())
				{

				case AST_ReadWriteOffsets.ReadGeneralSetting:			// General settings
				case AST_ReadWriteOffsets.ReadGeneralSetting_withReload:
					string res = string.Empty;
					if (GeneralSettings != null)
					{
						res = GeneralSettings.Read(parameterName, aGroup.EqualsSlotIndependent(AST_ReadWriteOffsets.ReadGeneralSetting_withReload));
					}
					else
					{
						rc = AdsErrorCode.ADSERR_DEVICE_INVALIDACCESS;
					}


					// A null GeneralSettings leaves res as an empty string, not null, so the code
					// stays ADSERR_DEVICE_INVALIDACCESS. A handler that returns null yields
					// ADSERR_DEVICE_SYMBOLNOTFOUND.
					if (res == null)
					{
						rc = AdsErrorCode.ADSERR_DEVICE_SYMBOLNOTFOUND;
					}
					else
					{
						result = res;
					}

					break;
                    
				case AST_ReadWriteOffsets.ReadToolDataByString:							// Controller Read
				case AST_ReadWriteOffsets.ReadToolDataByString_withReload:
					if (!string.IsNullOrEmpty(parameterName))
					{
						if (toolData != null)
						{
							result = toolData.Read(parameterName, aGroup.EqualsSlotIndependent(AST_ReadWriteOffsets.ReadToolDataByString_withReload));
							Logger.LogDebug("ToolData.ReadByString( " + parameterName + " ) -> '" + result + "'");
							// For tool data, a null or empty value counts as an unknown parameter.
							if (string.IsNullOrEmpty(result))
							{
								rc = AdsErrorCode.ADSERR_DEVICE_SYMBOLNOTFOUND;
							}
						}
						else
						{
							rc = AdsErrorCode.ADSERR_DEVICE_INVALIDACCESS;
						}
					}
					else
						rc = AdsErrorCode.ADSERR_DEVICE_SYMBOLNOTFOUND;
					break;

				case AST_ReadWriteOffsets.ReadToolStateByString:					// ToolState Read
				case AST_ReadWriteOffsets.ReadToolStateByString_withReload:
					if (!string.IsNullOrEmpty(parameterName))
					{
						if (toolState != null)
						{
							result = toolState.Read(parameterName, aGroup.EqualsSlotIndependent(AST_ReadWriteOffsets.ReadToolStateByString_withReload));
							Logger.LogDebug("ToolState.ReadByString( " + parameterName + " ) -> '" + result + "'");
							if (string.IsNullOrEmpty(result))
							{
								rc = AdsErrorCode.ADSERR_DEVICE_SYMBOLNOTFOUND;
							}
						}
						else
						{
							rc = AdsErrorCode.ADSERR_DEVICE_INVALIDACCESS;
						}
					}
					else
						rc = AdsErrorCode.ADSERR_DEVICE_SYMBOLNOTFOUND;
					break;

				case AST_ReadWriteOffsets.ReadSystemDataByString:								// System Read
				case AST_ReadWriteOffsets.ReadSystemDataByString_withReload:
					if (!string.IsNullOrEmpty(parameterName))
					{
						if (systemData != null)
						{
							result = systemData.Read(parameterName, aGroup.EqualsSlotIndependent(AST_ReadWriteOffsets.ReadSystemDataByString_withReload));
							Logger.LogDebug("SystemData.ReadByString( " + parameterName + " ) -> " + result);
							// For system data only null counts as unknown, so an empty string is
							// returned as a valid value with OK.
							if (result == null)
							{
								rc = AdsErrorCode.ADSERR_DEVICE_SYMBOLNOTFOUND;
							}
						}
						else
						{
							rc = AdsErrorCode.ADSERR_DEVICE_INVALIDACCESS;
						}
					}
					else
						rc = AdsErrorCode.ADSERR_DEVICE_SYMBOLNOTFOUND;
					break;

				default:
					rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					break;
				}
		        return rc;
		    }
            catch (Exception ex)
            {
                Logger.LogError("[ASTDevice.ReadByString] Exception: " + ex.Message);
                if (ex.InnerException != null)
                {
                    Logger.LogDebug("[ASTDevice.ReadByString] InnerException: " + ex.InnerException.Message);
                }
                result = string.Empty;
                return AdsErrorCode.E_DEVICE_ERROR;
            }
		}

		public object ReadProgramInfo(uint progNr)
		{
			// Returns null when no program info handler is present; the object type comes from the
			// handler.
			return GetProgramInfo?.ReadProgramInfo(progNr);
		}

		public object ReadProgramInfoEx(uint progNr)
		{
			return GetProgramInfoEx?.ReadProgramInfoEx(progNr);
		}

		/// <summary>
		/// Write group
		/// </summary>
		/// <param name="rAddr">remote address</param>
		/// <param name="invokeId">ADS invoke Id</param>
		/// <param name="aGroup">ADS group</param>
		/// <param name="aIndex">ADS index</param>
		/// <param name="data">input data</param>
		/// <returns>result code</returns>
		public virtual AdsErrorCode Write(object rAddr, uint invokeId, uint aGroup, uint aIndex, byte[] data)
		{
			// Trim0 runs before the try, so an exception here leaves Write uncaught. The
			// string-based handlers receive trimmedData, while the structure-based ones
			// (authentication, general settings, fieldbus, tool and system key/value writes,
			// system image, calibration) receive the raw data.
			byte[] trimmedData = data.Trim0();
			try
			{
				AdsErrorCode rc = AdsErrorCode.OK;

				// Uses the same 0xFF0FFF mask as Read. Unknown groups return
				// ADSERR_DEVICE_INVALIDGRP here, whereas Read returns ADSERR_DEVICE_SRVNOTSUPP.
				switch (aGroup & 0xFF0FFF)
				{
                    case AST_WriteOffsets.Authenticate:    // authentication
					    if (Authenticate != null)
					    {
						    rc = HandleAuthenticateDevice(data);
					    }
					    else
					    {
						    rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					    }
                        break;

					case AST_WriteOffsets.SetDateTime:			// system time
						rc = HandleSetSystemTime(trimmedData);
						break;

					case AST_WriteOffsets.WriteGeneralSettings: 	// general settings
						rc = HandleWriteGeneralSettings(data);
						break;

					case AST_WriteOffsets.WriteFieldbusSetting:	// fieldbus settings
						// The inner catch maps any failure in parsing or writing the fieldbus
						// payload to ADSERR_DEVICE_INVALIDPARM instead of the outer
						// E_DEVICE_ERROR.
						try
					    {
							if (fieldbusSettings != null)
							{
					        	rc = HandleSetFieldbusSettings(data);
							}
							else
							{
								rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
							}
					    }
					    catch (Exception)
					    {
					        rc = AdsErrorCode.ADSERR_DEVICE_INVALIDPARM;
					    }
						break;
                        
    				case AST_WriteOffsets.WriteToolDataByString:		// Controller Tool Write
					    try
					    {
						    // A NotImplementedException from the handler means the write is
						    // unsupported. Any other exception, including one from parsing the
						    // payload or from a null toolData, returns ADSERR_CLIENT_INVALIDPARM
						    // directly and skips the outer catch.
						    rc = toolData.WriteValue(ByteFunctions.ToStructure<ST_StringKeyValuePair>(data));
					    }
					    catch (NotImplementedException)
					    {
						    return AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					    }
					    catch (Exception)
					    {
						    return AdsErrorCode.ADSERR_CLIENT_INVALIDPARM;
					    }
						break;

				    case AST_WriteOffsets.WriteSystemDataByString:		               // System Parameter Write
					    try
					    {
						    // Same exception mapping as the tool write above, applied to the
						    // system data handler.
						    rc = systemData.WriteValue(ByteFunctions.ToStructure<ST_StringKeyValuePair>(data));
					    }
					    catch (NotImplementedException)
					    {
						    return AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					    }
					    catch (Exception)
					    {
						    return AdsErrorCode.ADSERR_CLIENT_INVALIDPARM;
					    }
						break;

				    case AST_WriteOffsets.SetSystemData:	// System Parameter Write by index
					    // The index selects the parameter through the same 1-based SystemParams
					    // table as Read. The value is the UTF-8 text of the trimmed payload, and a
					    // false result from Write is reported as ADSERR_DEVICE_NOTFOUND.
					    string parNameStop = GetSystemParName(aIndex);
					    if (!string.IsNullOrEmpty(parNameStop))
					    {
						    if (systemData != null)
						    {
							    string resultValueStop = Encoding.UTF8.GetString(trimmedData, 0, trimmedData.Length);
							    if (!systemData.Write(parNameStop, resultValueStop))
							    {
								    rc = AdsErrorCode.ADSERR_DEVICE_NOTFOUND;
							    }
						    }
						    else
						    {
							    rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
						    }
					    }
					    else
						    rc = AdsErrorCode.ADSERR_DEVICE_SYMBOLNOTFOUND;
					    break;

				    case AST_WriteOffsets.WriteProgramString:	// screw program
					    if (progData != null)
					    {
						    // The payload is decoded as ASCII, so any byte above 127 becomes '?'.
						    // The index is cast to int as the program number.
						    string dataString = Encoding.ASCII.GetString(trimmedData, 0, trimmedData.Length);
						    Logger.LogExtendedDebug("[ASTDevice.WriteProgramString] data: " + dataString);
						    if (!progData.Write((int)aIndex, dataString))
						    {
							    rc = AdsErrorCode.ADSERR_DEVICE_NOTFOUND;
						    }
					    }
					    else
					    {
						    rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					    }
						break;

				    case AST_WriteOffsets.SaveCurveData:	// curve download
					    if (curveData != null)
					    {
						    // The payload is the target file path, and the index is passed to Save
						    // together with it.
						    string fileName = Encoding.UTF8.GetString(trimmedData, 0, trimmedData.Length);
						    Logger.LogDebug("[ASTDevice.Write] save curve file to: "+fileName);
						    if (!curveData.Save(fileName, aIndex))
						    {
							    rc = AdsErrorCode.E_DEVICE_ERROR;
						    }
					    }
					    else
					    {
						    rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					    }
						break;

					case AST_WriteOffsets.BackupData:	// backup
						rc = HandleBackup(aIndex, trimmedData);
						break;

				    // System image backup as zip file.
				    case AST_WriteOffsets.CreateSystemImage:
					    rc = HandleCreateSystemImage(data);
					    break;

					case AST_WriteOffsets.RestoreScrewPrograms:	// restore screw programs
						rc = HandleRestoreScrewPrograms(aIndex, trimmedData);
						break;

					case AST_WriteOffsets.RestoreDefaultSettings:	// restore default settings
						rc = HandleRestoreDefaultSettings(aIndex);
						break;

				    case AST_WriteOffsets.RestoreIndividualSettings:	// restore individual settings
					    // The path is decoded before the handler checks whether the device
					    // supports individual restore.
					    string filePath = Encoding.UTF8.GetString(trimmedData, 0, trimmedData.Length);
					    rc = HandleRestoreIndividualSettings(filePath, aIndex);
					    break;

					case AST_WriteOffsets.RestartController:	// restart controller
						rc = HandleRestartController();
						break;

					case AST_WriteOffsets.ASTSetCalibrationValue:	// tool calibration
						rc = HandleAstSetToolCalibrationValue(data);
						break;

					default:
						rc = AdsErrorCode.ADSERR_DEVICE_INVALIDGRP;	// invalid index group
						break;
				}
				return rc;
			}
		    catch (Exception ex)
		    {
		        Logger.LogError("[ASTDevice.Write] Exception: " + ex.Message);
		        if (ex.InnerException != null)
		        {
		            Logger.LogDebug("[ASTDevice.Write] InnerException: " + ex.InnerException.Message);
		        }
		        return AdsErrorCode.E_DEVICE_ERROR;
		    }
		}

		/// <summary>
		/// Handles attempts to authenticate with the device.
		/// </summary>
		/// <param name="data">data payload from ADS_WRITE request</param>
		/// <returns>ADS result code</returns>
		private AdsErrorCode HandleAuthenticateDevice(byte[] data)
		{
			// Expects the UTF-8 payload "username;password".
			Logger.LogInformation($"[ASTDevice.Authenticate] Slot: {Slot}");

			// Trim data from WRITE stream
			string trimmedData = System.Text.Encoding.UTF8.GetString(data, 0, data.Length).Trim0();

			// Check for username;password format
			if (!trimmedData.Contains(";"))
			{
				// A payload without a separator is rejected before splitting, which guarantees
				// that authData has at least two entries.
				return AdsErrorCode.ADSERR_DEVICE_INVALIDDATA;
			}

			// Split username and password from data
			string[] authData = trimmedData.Split(';');

			// With more than one separator, for example "name;pw;x", only "pw" is taken as the
			// password and the remaining parts are dropped.
			string username = authData[0];
			string password = authData[1];

			// Write to HTTP device
			return Authenticate.WriteValue(new ST_StringKeyValuePair { Key = username, Value = password });
		}

		private AdsErrorCode HandleSetSystemTime(byte[] trimmedData)
		{
			// The payload is first tried as ASCII text. If decoding or the string overload throws,
			// the bytes are deserialized with ByteArrayToObject and passed to the object overload
			// instead.
			if (settimeData == null)
				return AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;

			AdsErrorCode rc = AdsErrorCode.OK;
			ASCIIEncoding stringConversion = new ASCIIEncoding();
			try
			{
				string dataString = stringConversion.GetString(trimmedData);		
				if (!settimeData.SetSystemTime(dataString))
				{
					// A false result from either overload is reported as
					// ADSERR_CLIENT_SYNCRESINVALID. Only a failure in the fallback path returns
					// ADSERR_DEVICE_INVALIDPARM.
					rc = AdsErrorCode.ADSERR_CLIENT_SYNCRESINVALID;
				}
			}
			catch (Exception)
			{
				try
				{
					object dataPackage = ByteFunctions.ByteArrayToObject(trimmedData);
					if (!settimeData.SetSystemTime(dataPackage))
					{
						rc = AdsErrorCode.ADSERR_CLIENT_SYNCRESINVALID;
					}
				}
				catch (Exception)
				{
					rc = AdsErrorCode.ADSERR_DEVICE_INVALIDPARM;
				}
			}

			return rc;
		}

		private AdsErrorCode HandleWriteGeneralSettings(byte[] data)
		{
			if (GeneralSettings == null)
				return AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;

			// The payload is parsed as a key/value structure with pack-mode verification, labelled
			// with this method's name, and the handler's result code is returned unchanged.
			var parameters = data.ToStructureVerifyPackMode<ST_StringKeyValuePair>("HandleWriteGeneralSettings");
			return GeneralSettings.WriteValue(parameters);
		}

		private AdsErrorCode HandleSetFieldbusSettings(byte[] data)
		{
			if (fieldbusSettings == null)
				return AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;

			// A second fieldbus write is refused while the previous one is still running, matching
			// the check on the read path.
			if (fieldbusSettings.IsFieldBusWriting())
			{
				Logger.LogError("[ASTDevice.Write] write fieldbus settings. Fieldbus module is already writing...");
				return AdsErrorCode.ADSERR_DEVICE_NOTREADY;
			}
			
			var fieldBus = data.ToStructureVerifyPackMode<FieldBusSettingsPayload>("HandleSetFieldbusSettings");
			if (fieldbusSettings.WriteFieldBusSetting(fieldBus))
			{
				Logger.LogDebug("[ASTDevice.Write] write fieldbus module settings. Successfully written.");
				return AdsErrorCode.OK;
			}
			
			Logger.LogError("[ASTDevice.Write] write fieldbus settings. Fieldbus module write request did not respond in expected time.");
			// A false result from WriteFieldBusSetting is reported as a timeout.
			return AdsErrorCode.ADSERR_DEVICE_TIMEOUT;
		}

		private AdsErrorCode HandleBackup(uint aIndex, byte[] trimmedData)
		{
			// The trimmed payload is decoded as a UTF-8 string and passed to the selected backup
			// handler, which returns false on failure.
			AdsErrorCode rc = AdsErrorCode.OK;
			string paramStr = Encoding.UTF8.GetString(trimmedData, 0, trimmedData.Length);

			switch (aIndex)
			{
				// Index 0 backs up screw programs and index 1 backs up system settings. Every
				// other index goes to the user-defined backup, which also receives the index.
				case 0: // Backup screw programs
					if (backupScrewProgs != null)
					{
						if (!backupScrewProgs.Save(paramStr))
						{
							rc = AdsErrorCode.E_DEVICE_ERROR;
						}
					}
					else
					{
						rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					}
					break;

				case 1: // System Settings backup
					if (backupSysSettings != null)
					{
						if (!backupSysSettings.Save(paramStr))
						{
							rc = AdsErrorCode.E_DEVICE_ERROR;
						}
					}
					else
					{
						rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					}

					break;

				default: // user defined
					if (backupSysSettingsUserDefiend != null)
					{
						if (!backupSysSettingsUserDefiend.Save(paramStr, aIndex))
						{
							rc = AdsErrorCode.E_DEVICE_ERROR;
						}
					}
					else
					{
						rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					}

					break;
			}

			return rc;
		}

		private AdsErrorCode HandleCreateSystemImage(byte[] data)
		{
			if (createSystemImage == null)
			{
				return AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
			}

			// The payload layout is verified and parsed into file name, program, final-value and
			// curve-data fields, which are passed straight to Create.
			var systemBackup = data.ToStructureVerifyPackMode<CreateBackupPayload>("HandleCreateSystemImage");
			Logger.LogDebug($"[ASTDevice.Write] Create system Image: {systemBackup.ToString()}");

			CreateSystemImageResult rc = createSystemImage.Create(systemBackup.FileName, systemBackup.Programs, systemBackup.FinalValues, systemBackup.CurveData);

			// Error code 1 maps to E_DEVICE_ERROR and 2 to ADSERR_DEVICE_NOTFOUND; any other
			// value, including 0, counts as success.
			switch (rc.ErrorCode)
			{
				case 1:
					return AdsErrorCode.E_DEVICE_ERROR;
				case 2:
					return AdsErrorCode.ADSERR_DEVICE_NOTFOUND;
				default:
					return AdsErrorCode.OK;
			}
		}

		private AdsErrorCode HandleRestoreScrewPrograms(uint aIndex, byte[] trimmedData)
		{
			ASCIIEncoding stringConversion = new ASCIIEncoding();
			AdsErrorCode rc = AdsErrorCode.OK;

			// Index 0 restores programs from the payload on top of the existing ones. Index 1
			// replaces them all. Any other index returns ADSERR_DEVICE_INVALIDOFFSET.
			switch (aIndex)
			{
				case 0:	// Restore screw programs
					if (restoreScrewProgs != null)
					{
						string resultValueRest = stringConversion.GetString(trimmedData, 0, trimmedData.Length);
						if (!restoreScrewProgs.Restore(resultValueRest))
						{
							rc = AdsErrorCode.ADSERR_DEVICE_INVALIDDATA;
						}
					}
					else
					{
						rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					}
					break;

				case 1: // Replace all screw programs
					// Index 1 requires both the delete and the restore handler, because it runs
					// delete and restore as two steps.
					if (deleteAllScrewProgs != null && restoreScrewProgs != null)
					{
						// Extract file path from data
						string fileToRestore = stringConversion.GetString(trimmedData, 0, trimmedData.Length);

						// Check if selected file exists
						if (!System.IO.File.Exists(fileToRestore))
						{
							// The file is checked before anything is deleted, so a wrong path
							// leaves the existing programs in place.
							rc = AdsErrorCode.ADSERR_DEVICE_INVALIDDATA;
						}
						// Delete all existing programs
						else if (!deleteAllScrewProgs.DeleteAllPrograms())
						{
							// Programs are deleted before the restore runs. If the restore then
							// fails, the old programs are already gone and only
							// ADSERR_DEVICE_INVALIDDATA is returned.
							rc = AdsErrorCode.ERR_INTERNAL;
						}
						// Restore programs from file
						else if (!restoreScrewProgs.Restore(fileToRestore))
						{
							rc = AdsErrorCode.ADSERR_DEVICE_INVALIDDATA;
						}
					}
					else
					{
						rc = AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
					}
					break;

				default:
					rc = AdsErrorCode.ADSERR_DEVICE_INVALIDOFFSET;
					break;
			}

			return rc;
		}

		private AdsErrorCode HandleRestoreDefaultSettings(uint aIndex)
		{
			if (RestoreSettings == null)
			{
				return AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
			}

			// Only index 0 (restore everything) and index 1 (restore but keep network settings)
			// are accepted.
			if (aIndex > 1)
			{
				return AdsErrorCode.ADSERR_DEVICE_INVALIDOFFSET;
			}

			bool keepNetworkSettings = aIndex == 1;

			if (!RestoreSettings.Restore(keepNetworkSettings))
			{
				return AdsErrorCode.ADSERR_DEVICE_INVALIDDATA;
			}

			return AdsErrorCode.OK;
		}


		private AdsErrorCode HandleRestoreIndividualSettings(string filePath, uint aIndex)
    	{
            // The path and index are passed through to RestoreIndividual, whose false result
            // becomes ADSERR_DEVICE_INVALIDDATA.
            if (RestoreSettings == null)
            {
            	return AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
            }

            // only AST12 supports this command
            if(!GetType().Name.ToLower().Contains("ast12"))
            {
            	// Support is decided by the runtime class name: any type whose name contains
            	// "ast12", in any case, passes, and every other device returns
            	// ADSERR_DEVICE_INVALIDOFFSET.
            	return AdsErrorCode.ADSERR_DEVICE_INVALIDOFFSET;
            }

            if(RestoreSettings.RestoreIndividual(filePath, aIndex))
            {
            	return AdsErrorCode.OK;
            }

            return AdsErrorCode.ADSERR_DEVICE_INVALIDDATA;
        }

		private AdsErrorCode HandleRestartController()
		{
			if (RestartDevice == null)
			{
				return AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
			}

			// A false result from RestartNow is reported as E_DEVICE_ERROR.
			if (!RestartDevice.RestartNow())
			{
				return AdsErrorCode.E_DEVICE_ERROR;
			}

			return AdsErrorCode.OK;
		}

		private AdsErrorCode HandleAstSetToolCalibrationValue(byte[] data)
		{
			// The payload is parsed before the null check, so a malformed payload throws into
			// Write's outer catch and returns E_DEVICE_ERROR even when calibration is unsupported.
			var parameters = ByteFunctions.ToStructure<ST_StringKeyValuePair>(data);
			if (ToolCalibration == null)
			{
				return AdsErrorCode.ADSERR_DEVICE_SRVNOTSUPP;
			}

			// The key/value pair is passed to the calibration handler as separate arguments, and
			// its result code is returned unchanged.
			return ToolCalibration.SetCalibrationValue(parameters.Key, parameters.Value);
		}
	}
}
