/*
 * Handles a file search request that arrives as raw PLC bytes. The bytes are decoded into a path,
 * a pattern, a cut-off date and a recursion flag. Files created no later than the cut-off are
 * listed, optionally deleted, and returned relative to the search path, with at most ArrayLength
 * names packed into a fixed-size ADS string array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Text;
using TwinCAT.Ads;
using Norlerex.DCON.Common.LocalPlugins.Structs.FileSearch;
using Norlerex.DCON.Server.Utilities;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.FileSearch
{
	public class FileSearchService
	{
		private readonly IFileSystem FileSystem;

		public FileSearchService(IFileSystem fileSystem)
		{
			this.FileSystem = fileSystem;
		}



		public FileSearchResult? Search(byte[] data, bool deleteFoundFiles)
		{
			FileSearchInput input = GetFileSearchInputFromPlc(data);

			if (!FileSystem.Directory.Exists(input.SearchPath))
			{
				throw new DirectoryNotFoundException("The Directory '" + input.SearchPath + "' does not exist!");
			}

			// The Where in SearchFiles is lazy, so the creation-time filter runs again on each
			// enumeration below: deleting, counting and taking.
			var fileList = SearchFiles(input);

			if (deleteFoundFiles)
			{
				DeleteFiles(fileList);
			}



			fileList = MakeRelativePathFileList(fileList, input.SearchPath);


			// With 25 matches CountOfFoundFiles is 10 and only the first 10 names are packed; with
			// 3 matches both are 3.
			return new FileSearchResult
				{
					CountOfFoundFiles = Convert.ToInt16(Math.Min(fileList.Count(), ArrayLength)),
                    FoundFiles = new AdsBinaryStringArray(ArrayLength).GetByteArrayRepresentation(fileList.Take(ArrayLength))
				};
		}

        

		private void DeleteFiles(IEnumerable<string> fileList)
		{
			// One try surrounds the whole loop, so the first failing delete skips the remaining
			// files; the error is only logged, and Search still returns its result.
			try
			{
				foreach (var file in fileList)
				{
					FileSystem.File.Delete(file);
				}
			}
			catch (Exception ex)
			{
				Logger.LogError("[LocalDevice.SearchAndDelete] " + ex);
			}
		}

		private IEnumerable<string> SearchFiles(FileSearchInput input)
		{
			Logger.LogDebug("[SearchFiles] Look for '" + input.SearchString + "' in directory '" + input.SearchPath + "' older than " + input.FindFilesOlderThan.ToShortDateString() + " " + input.FindFilesOlderThan.ToShortTimeString());
			var searchOption = input.RecursiveSearch ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

			// The cut-off is inclusive, so a file created exactly at FindFilesOlderThan is kept.
			return FileSystem.Directory.GetFiles(input.SearchPath, input.SearchString, searchOption).Where(x => FileSystem.FileInfo.New(x).CreationTime <= input.FindFilesOlderThan);
		}

		private static FileSearchInput GetFileSearchInputFromPlc(byte[] data)
		{
            FileSearchInput searchInput = default(FileSearchInput);
            // TwinCAT Memory Handling
            using (var ms = new AdsStream(data))
            {
                using (var reader = new AdsBinaryReader(ms))
                {
                    // Fields are read in the order and fixed string length of the PLC structure;
                    // changing one read shifts every later field.
                    searchInput.SearchPath = reader.ReadPlcString(SinglePlcStringLength, Encoding.UTF8);
                    searchInput.SearchString = reader.ReadPlcString(SinglePlcStringLength, Encoding.UTF8);
                    searchInput.FindFilesOlderThan = reader.ReadPlcDATE();
                    searchInput.RecursiveSearch = reader.ReadBoolean();
                }
            }


            // The trailing separator lets the relative-path step strip it too: C:\logs becomes
            // C:\logs\, so C:\logs\a\b.txt becomes a\b.txt.
            if (!searchInput.SearchPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				searchInput.SearchPath += Path.DirectorySeparatorChar;

			return searchInput;
		}

        private const int SinglePlcStringLength = 256;
        public const int ArrayLength = 10;

		private static IEnumerable<string> MakeRelativePathFileList(IEnumerable<string> fileList, string relativeToPath)
		{
			return fileList.Select(singleFilePath => singleFilePath.Replace(relativeToPath, string.Empty));
		}
	}
}
