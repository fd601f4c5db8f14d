/*
 * Runs an ADS device through which a controller drives a screwdriving curve viewer with write
 * requests. ThreadFuncAdsWrite uses the newer viewer behind ScrewDrivingGraph.Instance when its
 * executable is found. Otherwise it hands the whole message to the older LegacyScrewDrivingGraph
 * path. Only load-and-show reads the data bytes, which it turns into a StShowWindow and then into
 * ScrewDrivingGraphParams. The handlers share the inherited adsError field: it is cleared for each
 * request and set only on failure, and its final value goes back through EmitWriteResult. Read and
 * read-write requests are always answered with DEVICE_INCOMPATIBLE.
 */
using System;
using System.IO;
using Norlerex.ADS.ScrewDrivingGraphXP.PublicStructures;
using Norlerex.DCON.Server;

namespace Norlerex.ADS.ScrewDrivingGraphXP
{
    /// <summary>
    ///     Screwdriving Graph
    /// </summary>
    public class AdsScrewDrivingGraph : ADSDevice
    {
        /// <summary>
        ///     Constructor for wrapring the ADS-Library
        /// </summary>
        /// <param name="msg">Message from the ADS-library</param>
        public AdsScrewDrivingGraph(MessageBuffer msg)
            : base(msg)
        {
        }

        protected AdsScrewDrivingGraph()
        {
        }

        protected override void Dispose( bool disposing )
        {
            // When disposing is false the viewer is left running; the base class is asked to
            // dispose in both cases.
            if (disposing)
                ScrewDrivingGraph.Instance.Close();
            base.Dispose( disposing );
        }

        /// <summary>
        ///     Name of the ADS Device
        /// </summary>
        public override string Name => "Screwdriving Graph";

        public override string Type => "ScrewDrivingGraphViewer";

        public override void ThreadFuncAdsWrite( MessageBuffer msg )
        {
            try
                {
                    // The handlers only write adsError on failure, so it must be cleared here.
                    // Without this, an error from an earlier request would be returned for a later
                    // one that succeeded; the legacy path relies on this reset too.
                    adsError = 0;
                    // This is checked on each request by looking up the executable path again.
                    // When the executable is missing, the legacy path handles the whole message,
                    // including the reply.
                    if (!ScrewDrivingGraph.Instance.CanUseNorlerexGraphViewer)
                    {
                        HandleLegacyGraphViewer(msg);
                        return;
                    }
                    switch (msg.indexOffset)
                    {
                        //ADSIGRP_LOADSHOW
                        case 0x00000001:
                            // data contains path
                            adsError = HandleLoadAndShow( msg.data );
                            break;

                        case 0x00000002:
                            // hide the graph-window
                            adsError = HandleHideWindow();
                            break;

                        case 0x00000003:
                            // show the graph-window
                            adsError = HandleShowWindow();
                            break;

                        case 0x00000004:
                            // close the application
                            adsError = HandleCloseWindow();
                            break;
                        default:
                            // unknown indexOffset
                            adsError = AdsErrorCode.DEVICE_INVALIDOFFSET;
                            break;
                    }

                    // answer with the error code
                    EmitWriteResult( msg, adsError );
                }
                catch (Exception e)
                {
                    // An exception here, including one from EmitWriteResult, is only logged, so
                    // this method sends no reply for the request.
                    Logger.LogError( "[AdsScrewDrivingGraph.ThreadFuncAdsWrite] " + e.Message );
                }
            }

        /// <summary>
        /// Returns DEVICE_NOTFOUND if the curve file is missing and DEVICE_INVALIDSTATE if the
        /// viewer does not acknowledge. An exception here is logged and reported as
        /// DEVICE_INVALIDOBJID.
        /// </summary>
        private AdsErrorCode HandleLoadAndShow(byte[] data)
        {
            try
            {
                // Any exception while the data is decoded lands in the catch below and becomes
                // DEVICE_INVALIDOBJID.
                var parameters = GetParametersFromData(data);
                // The file is checked in this process before anything is launched, so a missing
                // curve file is reported without starting the viewer.
                if (!File.Exists(parameters.Path))
                {
                    Logger.LogError("[HandleLoadAndShow]: File '" + parameters.Path + "' not found!");
                    adsError = AdsErrorCode.DEVICE_NOTFOUND;
                } 
                else if (!ScrewDrivingGraph.Instance.LoadAndShowGraphViewer(parameters)) 
                {
                    // LoadAndShowGraphViewer returns false when the viewer could not be started or
                    // did not report "Shown" within its wait time.
                    adsError = AdsErrorCode.DEVICE_INVALIDSTATE;
                }
            }
            catch (Exception e)
            {
                adsError = AdsErrorCode.DEVICE_INVALIDOBJID;
                Logger.LogError("[HandleLoadAndShow]: " + e.Message);
            }

            return adsError;
        }

        /// <summary>
        /// Copies the decoded structure field by field. ShowFileLoadButton is a short, so any
        /// nonzero value turns the button on; both 1 and -1 give true.
        /// </summary>
        private static ScrewDrivingGraphParams GetParametersFromData(byte[] data)
        {
            var stshowstruct = data.ToStructureVerifyPackMode<StShowWindow>("GetParametersFromData");

            return new ScrewDrivingGraphParams
            {
                ShowSelectFileBtn = stshowstruct.ShowFileLoadButton != 0,
                SelectFilePath = stshowstruct.DefaultPath,
                X = stshowstruct.XPos,
                Y = stshowstruct.YPos,
                Width = stshowstruct.Width,
                Height = stshowstruct.Height,
                Language = stshowstruct.Language,
                Path = stshowstruct.Path
            };
        }

        /// <summary>
        /// Hide returns false when the viewer is not running or does not acknowledge, and that
        /// becomes DEVICE_INVALIDSTATE. Hiding a viewer that last reported "Hidden" counts as
        /// success.
        /// </summary>
        private AdsErrorCode HandleHideWindow()
        {
            try
            {
                if (!ScrewDrivingGraph.Instance.Hide())
                {
                    adsError = AdsErrorCode.DEVICE_INVALIDSTATE;
                }
            }
            catch (Exception e)
            {
                adsError = AdsErrorCode.DEVICE_INVALIDOBJID;
                Logger.LogError( "[HandleHideWindow]: " + e.Message );
            }

            return adsError;
        }

        /// <summary>
        /// Show needs a viewer that has already acknowledged "Shown" or "Hidden"; otherwise it
        /// returns false without launching anything.
        /// </summary>
        private AdsErrorCode HandleShowWindow()
        {
            try
            {
                if (!ScrewDrivingGraph.Instance.Show())
                {
                    adsError = AdsErrorCode.DEVICE_INVALIDSTATE;
                }
            }
            catch (Exception e)
            {
                adsError = AdsErrorCode.DEVICE_INVALIDOBJID;
                Logger.LogError( "[HandleShowWindow]: " + e.Message );
            }

            return adsError;
        }
        /// <summary>
        /// ScrewDrivingGraph.Close returns nothing, so this reports success unless an exception
        /// escapes it. A viewer that is not running is only logged.
        /// </summary>
        private AdsErrorCode HandleCloseWindow()
        {
            try
            {
                ScrewDrivingGraph.Instance.Close();
            }
            catch (Exception e)
            {
                adsError = AdsErrorCode.DEVICE_INVALIDOBJID;
                Logger.LogError( "[HandleCloseWindow]: " + e.Message );
            }
            return adsError;
        }


        /// <summary>
        /// Fallback for when the newer viewer cannot be used. A load request on a window that is
        /// already visible becomes a Refresh, which restarts the viewer with the new parameters
        /// from this message.
        /// </summary>
        private void HandleLegacyGraphViewer( MessageBuffer msg )
        {
            // Only offsets 1 and 2 are handled here; show (3) and close (4) fall to
            // DEVICE_INVALIDOFFSET. The legacy calls return no status, so an error comes only from
            // a missing file or an exception.
            try
            {
                switch (msg.indexOffset)
                {
                    //ADSIGRP_LOADSHOW
                    case 0x00000001:
                        // data contains path
                        try
                        {
                            var parameters = GetParametersFromData( msg.data );
                            if (!File.Exists( parameters.Path ))
                            {
                                Logger.LogError( "[HandleLegacyGraphViewer]: File " + parameters.Path + " not found!" );
                                adsError = AdsErrorCode.DEVICE_NOTFOUND;
                            }
                            else if(!LegacyScrewDrivingGraph.Visible)
                            {
                                LegacyScrewDrivingGraph.Show( parameters );
                            }
                            else
                            {
                                // The viewer is already marked visible, so Refresh kills it and
                                // starts it again with the new file.
                                LegacyScrewDrivingGraph.Refresh( parameters );
                            }
                        }
                        catch (Exception e)
                        {
                            adsError = AdsErrorCode.DEVICE_INVALIDOBJID;
                            Logger.LogError( "[HandleLegacyGraphViewer] Show Exception:" + e.Message );
                        }

                        break;
                    case 0x00000002:
                        // hide the graph-window
                        try
                        {
                            // Hide kills the viewer process rather than hiding its window; a later
                            // load starts a new one.
                            LegacyScrewDrivingGraph.Hide();
                        }
                        catch (Exception e)
                        {
                            adsError = AdsErrorCode.DEVICE_INVALIDOBJID;
                            Logger.LogError( "[HandleLegacyGraphViewer] Hide Exception:" + e.Message );
                        }

                        break;
                    default:
                        // unknown indexOffset
                        adsError = AdsErrorCode.DEVICE_INVALIDOFFSET;
                        break;
                }

                // answer with the error code
                EmitWriteResult( msg, adsError );
            }
            catch (Exception e)
            {
                Logger.LogError( "[HandleLegacyGraphViewer] Exception:" + e.Message );
            }
        }

        public override void ThreadFuncAdsRead( MessageBuffer msg )
        {
            // Only write requests are supported, so every read is answered with
            // DEVICE_INCOMPATIBLE whatever its offset.
            EmitReadResult( msg, AdsErrorCode.DEVICE_INCOMPATIBLE );
        }

        public override void ThreadFuncAdsReadWrite( MessageBuffer msg )
        {
            EmitReadWriteResult( msg, AdsErrorCode.DEVICE_INCOMPATIBLE );
        }
    }
}
