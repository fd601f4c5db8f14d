/*
 * Reads a binary stream of typed entries and stores the recognized ones in public fields. Both
 * readers first clear every field with ResetData, then reuse one FileEntry to read entry after
 * entry. That FileEntry gets GetTypeFromUI and GetNrFromType for the ID-to-type mapping in
 * KnownTypes, plus WhitelistFunc_allKnown. ReadSpecificType stops at the first entry matching the
 * requested ID, while ReadAllKnownEntries reads to the end of the stream. Both swallow every
 * exception, so a failed read keeps whatever was stored up to that point.
 */
using Norlerex.FFS;
using Norlerex.FFS.Chart;
using nCommonInterfaces;
using nNorlerexFileEntryLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.FFS.Chart
{
    public class V2FileHandler
    {
        /// <summary>
        /// Stays null until a curve entry is read, and each curve entry appends one Curve.
        /// </summary>
        public List<Curve> Curves;
        public iADFSFileInfo FileInfo;
        public iAdfsSoftwareVersionInfo SoftwareVersionInfo;
        public Dictionary<byte, string> ProcessStepdefinitions;
        public Dictionary<byte, bool> ProcessStepStates;

        public string DataSet_JsonString;

        public GraphFinalValue FinalValue;

        public ProcessState ProcessState { get; private set; }

        /// <summary>
        /// Called first by both readers, so fields from an earlier read never mix with a new one.
        /// </summary>
        private void ResetData()
        {
            this.Curves = null;
            this.FileInfo = null;
            this.SoftwareVersionInfo = null;
            // ProcessState is a class, so default gives null.
            this.ProcessState = default(Chart.ProcessState);
            this.ProcessStepdefinitions = null;
            this.ProcessStepStates = null;
            this.DataSet_JsonString = null;
            this.FinalValue = null;
        }

        /// <summary>
        /// Reads from the reader's current position until an entry matching id is found or the
        /// stream ends, and returns the value it stored. When nothing matches, id has no case
        /// below, or reading throws, the placeholder object is returned instead. After a match the
        /// reader sits just past that entry.
        /// </summary>
        public object ReadSpecificType(System.IO.BinaryReader br, uint id)
        {
            // A plain object rather than null marks that nothing was found, so callers must check
            // the returned type.
            object rv = new object();
            try
            {
                this.ResetData();

                FileEntry fe = new FileEntry(GetTypeFromUI, GetNrFromType);
                bool found = false;
                // The found flag ends the search at the first match, and the length check ends it
                // when the stream runs out.
                while((br.BaseStream.Position < br.BaseStream.Length) && (!found))
                {
                    fe.readWhitelistFrom(br, WhitelistFunc_allKnown);
                    object o = fe.getEntryObject();

                    // Entries of other kinds are still read but discarded.
                    switch(id)
                    {
                        case Norlerex.FFS.IdentifierDefinitions.ID_Curve:
                            if(o is iCurvev1 c)
                            {
                                if(this.Curves == null)
                                {
                                    this.Curves = new List<Curve>();
                                }
                                Curve t = new Curve();
                                c.SetValues(t);
                                this.Curves.Add(t);
                                // The result is the read entry c itself, while the list holds the
                                // Curve that c filled through SetValues.
                                rv = c;
                                found = true;
                            }
                            break;

                        case Norlerex.FFS.IdentifierDefinitions.ID_ProcessInfo:
                            if(o is iADFSFileInfo i)
                            {
                                rv = this.FileInfo = i;
                                found = true;
                            }
                            break;

                        case Norlerex.FFS.IdentifierDefinitions.ID_ProcessStepNames:
                            if(o is iProcessStepsDefinitions d)
                            {
                                rv = this.ProcessStepdefinitions = d.Definitions;
                                found = true;
                            }
                            break;

                        case Norlerex.FFS.IdentifierDefinitions.ID_ProcessStepStates:
                            if(o is iProcessStepStates s)
                            {
                                rv = this.ProcessStepStates = s.States;
                                found = true;
                            }
                            break;

                        case Norlerex.FFS.IdentifierDefinitions.ID_Dataset:
                            if(o is iDatasetTransportationType ds)
                            {
                                rv = this.DataSet_JsonString = ds.Data;
                                found = true;
                            }
                            break;
                        case Norlerex.FFS.IdentifierDefinitions.ID_FinalValue:
                            if(o is iFinalValue fv)
                            {
                                rv = this.FinalValue = new GraphFinalValue(fv);
                                found = true;
                            }
                            break;
                        case Norlerex.FFS.IdentifierDefinitions.ID_SoftwareVersion:
                            if(o is iAdfsSoftwareVersionInfo sv)
                            {
                                rv = this.SoftwareVersionInfo = sv;
                                found = true;
                            }
                            break;
                    }
                }
            }
            catch(Exception)
            {
            }
            return rv;
        }

        /// <summary>
        /// Reads every entry to the end of the stream, appending curves in stream order; for the
        /// other kinds a later entry overwrites an earlier one. Returns true once any recognized
        /// entry was stored, even if a later read throws.
        /// </summary>
        public Boolean ReadAllKnownEntries(System.IO.BinaryReader br)
        {
            Boolean rv = false;
            try
            {
                this.ResetData();

                FileEntry fe = new FileEntry(GetTypeFromUI, GetNrFromType);
                while(br.BaseStream.Position < br.BaseStream.Length)
                {
                    fe.readWhitelistFrom(br, WhitelistFunc_allKnown);
                    object o = fe.getEntryObject();

                    // Because the checks run in this order, an object implementing several of
                    // these interfaces is stored only under the first match.
                    if(o is iCurvev1 c)
                    {
                        if(this.Curves == null)
                        {
                            this.Curves = new List<Curve>();
                        }
                        Curve t = new Curve();
                        c.SetValues(t);
                        this.Curves.Add(t);
                        rv = true;
                    }
                    else if(o is iADFSFileInfo)
                    {
                        this.FileInfo = o as iADFSFileInfo;
                        rv = true;
                    }
                    else if(o is iProcessStepsDefinitions d)
                    {
                        this.ProcessStepdefinitions = d.Definitions;
                        rv = true;
                    }
                    else if(o is iProcessStepStates s)
                    {
                        this.ProcessStepStates = s.States;
                        // Only this method sets ProcessState; ReadSpecificType only clears
                        // it.
                        this.ProcessState = new Chart.ProcessState(s);
                        rv = true;
                    }
                    else if(o is iDatasetTransportationType ds)
                    {
                        this.DataSet_JsonString = ds.Data;
                        rv = true;
                    }
                    else if(o is iFinalValue fv)
                    {
                        this.FinalValue = new GraphFinalValue(fv);
                        rv = true;
                    }
                    else if(o is iAdfsSoftwareVersionInfo sv)
                    {
                        this.SoftwareVersionInfo = sv;
                        rv = true;
                    }
                }
            }
            catch(Exception)
            {
            }
            return rv;
        }

        private static bool WhitelistFunc_Type(UInt32 nr)
        {
            return (1 == Norlerex.FFS.IdentifierDefinitions.KnownTypes.Count(i => i.ID == nr));
        }

        /// <summary>
        /// Accepts an ID only when it appears exactly once in KnownTypes.
        /// </summary>
        private static bool WhitelistFunc_allKnown(UInt32 nr)
        {
            return (1 == Norlerex.FFS.IdentifierDefinitions.KnownTypes.Count(i => i.ID == nr));
        }

        /// <summary>
        /// Maps an entry ID to its interface type, for example 101 to iCurvev1. Single throws
        /// InvalidOperationException when the ID is absent or listed more than once.
        /// </summary>
        public static Type GetTypeFromUI(UInt32 uId)
        {
            var query = Norlerex.FFS.IdentifierDefinitions.KnownTypes.Single(item => item.ID == uId);

            return query?.Type;
        }

        /// <summary>
        /// Maps an interface type back to its ID, for example iCurvev1 to 101. Types are compared
        /// exactly, and Single throws for a type that is absent or listed twice.
        /// </summary>
        public static UInt32 GetNrFromType(Type t)
        {
            if(Norlerex.FFS.IdentifierDefinitions.KnownTypes.Single(item => item.Type == t) != null)
            {

                return Norlerex.FFS.IdentifierDefinitions.KnownTypes.Single(item => item.Type == t).ID;
            }
            return 0;
        }
    }
}
