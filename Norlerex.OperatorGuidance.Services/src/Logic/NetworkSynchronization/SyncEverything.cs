/*
 * Copies the component files listed in DataSets to local destination paths and reports progress as
 * SyncInformation events. SyncPresentations resets the byte counters and waits for the source
 * files to appear. It then lists the files whose local copy is missing or stale, copies them one
 * after another, and publishes a finished event. The two counters are shared state:
 * AddToSyncListIfNeeded adds each source length to the total, and CopySingleFile adds each written
 * block, so every event carries both figures.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using FileInfo = System.IO.FileInfo;

namespace Norlerex.OperatorGuidance.Services.Logic.NetworkSynchronization
{
  public class SyncEverything
  {
    private readonly string ApplicationName;

    /// <summary>
    /// Sum of the source lengths of all files queued in the current run; it grows only while the
    /// list is built, before any copying.
    /// </summary>
    private long TotalBytesToTransfer;

    private long TotalBytesAlreadyTransfered;

    private readonly IEventPublisher EventPublisher;

    private readonly IDependencyResolver Resolver;

    public SyncEverything(IDependencyResolver resolver, IEventPublisher eventPublisher, string applicationName)
    {
      Resolver = resolver;
      ApplicationName = applicationName;
      EventPublisher = eventPublisher;
    }

    public async Task SyncPresentations()
    {
      // Counters are cleared first so that a reused instance starts each run from zero.
      ResetCounter();
      var dataSets = Resolver.Resolve<DataSets>();

      try
      {
        await WaitForSourceDriveAvailable(dataSets);
      }
      catch (FileNotFoundException exception)
      {
        // On timeout the error event carries the missing paths, one per line, in its file path
        // field. The run then goes on, copies whichever files are found and ends with a second
        // finished event.
        PublishProgress(syncFinished: true, syncError: true, syncErrorFilePath: exception.Message);
      }

      var presentationsToSync = PresentationsForComponentsToSync(dataSets);

      await CopyPresentations(presentationsToSync);

      PublishProgress(true);
    }

    private async Task CopyPresentations(List<ComponentToSync> presentationsToSync)
    {
      foreach (var presentationToSync in presentationsToSync)
      {
        await CopySingleFile(presentationToSync.SourceFilePath, presentationToSync.DestinationFilePath);
      }
    }

    private void ResetCounter()
    {
      TotalBytesToTransfer = 0;
      TotalBytesAlreadyTransfered = 0;
    }

    private List<ComponentToSync> PresentationsForComponentsToSync(DataSets dataSets)
    {
      var componentsToSync = new List<ComponentToSync>();

      foreach (var component in dataSets.AllComponents)
      {
        AddToSyncListIfNeeded(component, componentsToSync);
      }

      return componentsToSync;
    }

    private void AddToSyncListIfNeeded(BuildableComponent component, List<ComponentToSync> componentsToSync)
    {
      // Components without a file are skipped, as are those whose source is missing at this
      // moment.
      if (string.IsNullOrEmpty(component.FileToUse))
      {
        return;
      }

      var sourceFilePath = component.FileToUse;
      var sourceFileInfo = new FileInfo(sourceFilePath);
      if (!sourceFileInfo.Exists)
      {
        return;
      }

      var destinationFilePath = component.LocalFileToUse(ApplicationName);
      var destinationFileInfo = new FileInfo(destinationFilePath);
      if (DestinationFileExistsAndIsUpToDate(destinationFileInfo, sourceFileInfo))
      {
        return;
      }

      componentsToSync.Add(new ComponentToSync(sourceFilePath, destinationFilePath));
      TotalBytesToTransfer += sourceFileInfo.Length;
    }

    private static bool DestinationFileExistsAndIsUpToDate(FileInfo destinationFileInfo, FileInfo sourceFileInfo)
    {
      // A copy counts as current only if it exists, is at least as new as the source and has the
      // same length. For example, a 5000-byte source written at time T and a 5000-byte copy
      // written five minutes later is skipped, while a 4000-byte copy is replaced.
      return destinationFileInfo.Exists && destinationFileInfo.LastWriteTimeUtc >= sourceFileInfo.LastWriteTimeUtc && destinationFileInfo.Length == sourceFileInfo.Length;
    }

    private static async Task WaitForSourceDriveAvailable(DataSets dataSets)
    {
      if (!(dataSets.AllComponents.Count > 0))
      {
        return;
      }

      var filesToUse = dataSets.AllComponents.Where(c => !string.IsNullOrEmpty(c.FileToUse)).ToList();

      if (!(filesToUse.Count > 0))
      {
        return;
      }

      // Checks all files up to ten times with one second between checks, so it waits about ten
      // seconds before giving up; it returns as soon as every file exists.
      for (int i = 0; i < 10; i++)
      {
        if (filesToUse.All(fileToUse => File.Exists(fileToUse.FileToUse)))
        {
          return;
        }

        await Task.Delay(1000);
      }

      // The missing files are checked again here, and each path is followed by a newline.
      var exceptionMessage = filesToUse.Where(file => !File.Exists(file.FileToUse)).Aggregate(string.Empty, (current, file) => current + file.FileToUse + "\n");
      throw new FileNotFoundException(exceptionMessage);
    }

    private async Task CopySingleFile(string sourceFilePath, string destinationFilePath)
    {
      // One-mebibyte buffer: a 2.5 MiB file is copied in three blocks, giving three progress
      // events.
      byte[] buffer = new byte[1048576];
      using (FileStream source = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read))
      {
        // FileMode.Create overwrites an existing copy from the start.
        using (FileStream dest = new FileStream(destinationFilePath, FileMode.Create, FileAccess.Write))
        {
          int currentBlockSize;
          while ((currentBlockSize = source.Read(buffer, 0, buffer.Length)) > 0)
          {
            await dest.WriteAsync(buffer, 0, currentBlockSize);
            TotalBytesAlreadyTransfered += currentBlockSize;
            PublishProgress();
          }
        }
      }
    }

    private void PublishProgress(bool syncFinished = false, bool syncError = false, string syncErrorFilePath = "")
    {
      EventPublisher.Publish(
        new SyncInformation
        {
          TotalBytesToTransfer = TotalBytesToTransfer,
          BytesAlreadyTransfered = TotalBytesAlreadyTransfered,
          SyncFinished = syncFinished,
          SyncError = syncError,
          SyncErrorFilePath = syncErrorFilePath,
        });
    }
  }
}
