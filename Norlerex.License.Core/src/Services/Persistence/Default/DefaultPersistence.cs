/*
 * Keeps every licence in one Excel workbook, Product.dat, on a worksheet named Licences, in the
 * folder resolved by NorlerexFolders. Each read first makes sure the file exists, creating an
 * empty worksheet if needed, then reads all rows under a shared lock. It converts the rows to
 * AppLicence objects and throws if any of them reports manipulation. A write loads the whole list,
 * updates or appends one licence with a freshly computed hash, then deletes and rewrites the
 * complete file under the exclusive lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Norlerex.Core.Base.DataAccess.Excel.Read;
using Norlerex.Core.Base.DataAccess.Excel.Write;
using Norlerex.Core.Base.DataAccess.FileSystem;
using Norlerex.License.Core.Services.Persistence.Default.Model;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.License.Core.Infrastructure;
using Norlerex.License.Core.Infrastructure.Converter;
using Norlerex.License.Core.Model;

namespace Norlerex.License.Core.Services.Persistence.Default
{
	public class DefaultPersistence : ILicencePersistence, IDisposable
	{
		private const string LicenceFileName = "Product.dat";

		private const string WorksheetName = "Licences";

		/// <summary>
		/// Static, so every instance in the process guards the same file: readers may overlap, but
		/// a writer excludes everyone.
		/// </summary>
		private static readonly ReaderWriterLockSlim FileAccessLock = new ReaderWriterLockSlim();

		private readonly string LicenceFullFilename;

		private bool IsDisposed;

		public DefaultPersistence(NorlerexFolders folderPath)
		{
			LicenceFullFilename = folderPath.GetFullPathFor(LicenceFileName);
		}

		public AppLicence FindOrDefault(AppFeature feature)
		{
			// Yields null when no licence matches; features are compared with AppFeature's ==
			// operator.
			return ConvertExcelLicencesToAppLicences(GetExcelLicenceListFromFileName()).FirstOrDefault((AppLicence x) => x.Feature == feature);
		}

		public List<AppLicence> FindByLicenceFeatureName(string licenceFeatureName)
		{
			// Matches on the feature name alone, ignoring case, so several licences can be
			// returned.
			return (from x in ConvertExcelLicencesToAppLicences(GetExcelLicenceListFromFileName())
					where x.Feature.NameOfYourFeature.IsTheSameIgnoreCase(licenceFeatureName)
					select x).ToList();
		}

		private static void ThrowIfLicenceFileWasManipulated(IEnumerable<AppLicence> licences)
		{
			if (licences.Any((AppLicence c) => c.WasManipulated))
			{
				throw new Exception("Licence file has been manipulated by non NORLEREX Software.");
			}
		}

		public void AddOrUpdate(AppLicence newLicence)
		{
			List<AppLicence> list = ConvertExcelLicencesToAppLicences(GetExcelLicenceListFromFileName());
			// For an existing entry, its catalogue number, keys and usage dates are overwritten
			// and the hash is recomputed afterwards, so the stored hash reflects the new values.
			AppLicence appLicence = list.FirstOrDefault((AppLicence x) => x.Feature == newLicence.Feature);
			if (appLicence != null)
			{
				appLicence.Feature.CatalogueNumber = newLicence.Feature.CatalogueNumber;
				appLicence.LicenceKeys.RequestKey = newLicence.LicenceKeys.RequestKey;
				appLicence.LicenceKeys.UnlockKey = newLicence.LicenceKeys.UnlockKey;
				appLicence.FirstUsage = newLicence.FirstUsage;
				appLicence.LastUsage = newLicence.LastUsage;
				appLicence.Hash = new LicenceHash().GetHash(appLicence);
			}
			else
			{
				// A new licence is hashed before it is added, so every row written carries a hash.
				newLicence.Hash = new LicenceHash().GetHash(newLicence);
				list.Add(newLicence);
			}
			SaveExcelLicenceFile(ConvertAppLicencesToExcelLicences(list));
		}

		private IEnumerable<ExcelLicence> GetExcelLicenceListFromFileName()
		{
			// Called before taking the read lock because EnsurceExcelFile takes its own locks, and
			// ReaderWriterLockSlim does not allow recursive entry by default.
			EnsurceExcelFile();
			FileAccessLock.EnterReadLock();
			try
			{
				using (ExcelReader excelReader = new ExcelReader(LicenceFullFilename))
				{
					return excelReader.Read<ExcelLicence>(WorksheetName);
				}
			}
			finally
			{
				FileAccessLock.ExitReadLock();
			}
		}

		private void EnsurceExcelFile()
		{
			FileAccessLock.EnterReadLock();
			try
			{
				// An existing file needs only the read lock; the write lock is taken only to
				// create a missing file with an empty worksheet.
				if (File.Exists(LicenceFullFilename))
				{
					return;
				}
			}
			finally
			{
				FileAccessLock.ExitReadLock();
			}
			FileAccessLock.EnterWriteLock();
			try
			{
				using (ExcelWriter excelWriter = new ExcelWriter(LicenceFullFilename))
				{
					excelWriter.AddWorkSheet(WorksheetName, new List<ExcelLicence>());
					excelWriter.Save();
				}
			}
			finally
			{
				FileAccessLock.ExitWriteLock();
			}
		}

		private static List<AppLicence> ConvertExcelLicencesToAppLicences(IEnumerable<ExcelLicence> exelLicences)
		{
			List<AppLicence> list = new List<AppLicence>();
			foreach (ExcelLicence exelLicence in exelLicences)
			{
				list.Add(exelLicence.ConvertToAppLicence());
			}
			// Runs on every conversion, so once any row reports WasManipulated, every lookup and
			// every AddOrUpdate throws.
			ThrowIfLicenceFileWasManipulated(list);
			return list;
		}

		private static List<ExcelLicence> ConvertAppLicencesToExcelLicences(IEnumerable<AppLicence> appLicences)
		{
			List<ExcelLicence> list = new List<ExcelLicence>();
			foreach (AppLicence appLicence in appLicences)
			{
				list.Add(appLicence.ConvertToExcelLicence());
			}
			return list;
		}

		private void SaveExcelLicenceFile(List<ExcelLicence> licences)
		{
			FileAccessLock.EnterWriteLock();
			try
			{
				// The old file is deleted first, so the rewritten workbook holds exactly the given
				// rows.
				DeleteExcelFileIfExists();
				using (ExcelWriter excelWriter = new ExcelWriter(LicenceFullFilename))
				{
					excelWriter.AddWorkSheet(WorksheetName, licences);
					excelWriter.Save();
				}
			}
			finally
			{
				FileAccessLock.ExitWriteLock();
			}
		}

		private void DeleteExcelFileIfExists()
		{
			if (File.Exists(LicenceFullFilename))
			{
				File.Delete(LicenceFullFilename);
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The IsDisposed flag makes repeated Dispose calls do nothing after the first.
			if (disposing && !IsDisposed)
			{
				FileAccessLock?.Dispose();
				IsDisposed = true;
			}
		}
	}
}
