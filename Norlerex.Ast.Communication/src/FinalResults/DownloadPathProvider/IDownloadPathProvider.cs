/*
 * Contract for deriving download paths from a base path: a site path, a list of paths, and paths
 * paired with dates, given site content.
 */
using System;
using System.Collections.Generic;

namespace Norlerex.Ast.Communication.FinalResults.DownloadPathProvider
{
    public interface IDownloadPathProvider
    {
        public Dictionary<string, DateTime> GetPathsWithDates(string basePath, string siteContent);
        public List<string> GetPaths(string basePath);

        string GetSitePath(string basePath);
    }
}
