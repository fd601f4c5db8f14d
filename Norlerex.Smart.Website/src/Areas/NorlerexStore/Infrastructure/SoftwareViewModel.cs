/*
 * Describes one activatable software module for display, with localized display names for its
 * fields. ToViewModel copies the module's fields and turns the icon and target resource into
 * strings. It leaves the screenshot list empty and the controller origin fields unset.
 * RemainingDays works out the whole days left on an activation from ActivationIsValidUntil.
 * ScreenshotList is created empty and has no setter, so callers can only add to it.
 */
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using System;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Areas.NorlerexStore.Infrastructure
{
  public sealed class SoftwareViewModel
  {
		public SoftwareViewModel()
		{
			ScreenshotList = new List<string>();
		}

		[LocalizedDisplayName("SoftwareModuleId")]
		public string ModuleId { get; set; }

		[LocalizedDisplayName("SoftwareOrderNumber")]
		public string OrderNumber { get; set; }

		[LocalizedDisplayName("SoftwareModuleName")]
		public string ModuleName { get; set; }

		[LocalizedDisplayName("SoftwareCategory")]
		public ActivatableModuleCategory Category { get; set; }

		[LocalizedDisplayName("SoftwareDescription")]
		public string Description { get; set; }

		[LocalizedDisplayName("SoftwareIconFile")]
		public string IconFile { get; set; }

		/// <summary>
		/// Getter-only; the list exists from construction, so adding to it never hits null.
		/// </summary>
		[LocalizedDisplayName("SoftwareScreenshotList")]
		public List<string> ScreenshotList { get; }

		[LocalizedDisplayName("SoftwareActivationState")]
		public ActivationState State { get; set; }

		public DateTime? ActivationIsValidUntil { get; set; }

    public int? RemainingDays
		{
			get
			{
				// Returns null when there is no expiry or it has already passed. The expiry is
				// compared with the current time but measured from midnight today. For example, an
				// expiry 2.5 days after today's midnight gives 2.5, truncated to 2, and an expiry
				// later today gives 0.
				if (ActivationIsValidUntil != null && ActivationIsValidUntil > DateTime.Now)
				{
					return (int)(ActivationIsValidUntil.Value - DateTime.Now.Date).TotalDays;
				}

				return null;
			}
		}

		public string TargetResource { get; set; }

		/// <summary>
		/// Neither ToViewModel nor the converter fills these origin fields; callers set them.
		/// </summary>
		public string ControllerOriginAction { get; set; }

		public string ControllerOrigin { get; set; }

		public string PreviousShutDownKey { get; set; }
    

    public static SoftwareViewModel ToViewModel(ActivatableModule activatableModule)
		{
			SoftwareViewModel viewModel = new SoftwareViewModel();
			viewModel.ModuleId = activatableModule.ModuleId;
			viewModel.ModuleName = activatableModule.ModuleName;
			viewModel.OrderNumber = activatableModule.OrderNumber;
			viewModel.Category = activatableModule.Category;
			viewModel.Description = activatableModule.Description;
			viewModel.IconFile = activatableModule.IconFile.ToString();
			viewModel.State = activatableModule.State;
			viewModel.ActivationIsValidUntil = activatableModule.ActivationIsValidUntil;			
			viewModel.TargetResource = activatableModule.TargetResource.ToString();
			viewModel.PreviousShutDownKey = activatableModule.PreviousShutDownKey;
			
			return viewModel;
		}
	}
}
