/*
 * Builds a SoftwareViewModel from an activatable module, tolerating a null icon and a null
 * screenshot list. Unlike ToViewModel, it copies the screenshots but not the expiry, target
 * resource or previous shutdown key.
 */
using System.Collections.Generic;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;

namespace Norlerex.Smart.Website.Areas.NorlerexStore.Infrastructure
{
  public static class SoftwareViewModelConverter
  {

    public static SoftwareViewModel ConvertTo(ActivatableModule item)
    {
      SoftwareViewModel viewModel = new SoftwareViewModel()
      {
        
        Category = item.Category,
        Description = item.Description,
        IconFile = item.IconFile?.ToString(),
        OrderNumber = item.OrderNumber,
        ModuleName = item.ModuleName,
        ModuleId = item.ModuleId,
        State = item.State,
      };
      if (item.ScreenshotFiles != null)
      {
        viewModel.ScreenshotList.AddRange(item.ScreenshotFiles.ConvertAll(x => x));
      }
      return viewModel;
    }
    
  }
}
