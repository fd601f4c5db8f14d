/*
 * Enables a tool by uploading a program file named in the user configuration to the controller,
 * and disables it by deleting all sequences there.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Ast.Communication.ScrewdrivingSequence.Implementations.Ast40;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.OperatorGuidance.Services.Infrastructure;

namespace Norlerex.OperatorGuidance.Services.Logic.ToolEnable.AST40
{
  public class Ast40ToolEnableService
  {
    private readonly Ast40ScrewdrivingSequenceAlgoritm Algoritm;

    private readonly IUserConfiguration UserConfiguration;

    private readonly ITranslationService TranslationService;

    /// <summary>
    /// Static, so it is shared by every instance and is not tied to an address: while it is set,
    /// Enable for any address returns at once.
    /// </summary>
    private static bool IsEnabled;

    public Ast40ToolEnableService(Ast40ScrewdrivingSequenceAlgoritm algoritm, IUserConfiguration userConfiguration, ITranslationService translationService)
    {
      Algoritm = algoritm;
      UserConfiguration = userConfiguration;
      TranslationService = translationService;
    }

    public async Task Enable(string ipAdresse)
    {
      if (IsEnabled)
      {
        return;
      }

      if (string.IsNullOrEmpty(UserConfiguration.FilePathToAst40Programms) ||
          !System.IO.File.Exists(UserConfiguration.FilePathToAst40Programms))
      {
        throw new Exception(TranslationService.Translate("AST40FileDoesNotExist"));
      }

      var file = System.IO.File.ReadAllBytes(UserConfiguration.FilePathToAst40Programms);

      await Algoritm.UploadBackup(ipAdresse, file, System.Threading.CancellationToken.None);

      // Set only after the upload succeeds, so a failed upload leaves it false and the next call
      // tries again.
      IsEnabled = true;
    }

    public async Task DisableTool(string currentIpAdress)
    {
      // Cleared before deleting, so even if deletion throws, the next Enable uploads again.
      IsEnabled = false;
      await Algoritm.DeleteAllSequencesAsync(currentIpAdress, System.Threading.CancellationToken.None);
    }
  }
}
