/*
 * Carries a sequence between the controller and the Index view: the sequence fields themselves,
 * the operating mode choice, type plate data and whether the message step module is active.
 * ToViewModel maps a stored Sequence onto it, while the controller fills in the remaining display
 * data.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Internal.TypePlates;
using Norlerex.Pks.Services.Hardware.Sequences;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Enums;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Areas.Sequences.CreateOrEdit;

public sealed class CreateOrEditViewModel
{
    /// <summary>
    /// Creates the nested template, retry and unlocking objects so the controller can set defaults
    /// on them directly; ProductImages stays null until ToViewModel assigns it.
    /// </summary>
    public CreateOrEditViewModel()
    {
        SequenceSteps = new List<ISequenceStep>();
        DefaultTemplate = new DefaultTemplates();
        PartUnlockingBehaviour = new PartUnlockingBehaviour();
        DefaultTemplate.RetryOnNio = new RetryOnNio();
    }

    public int? SequenceIdentifier { get; set; }
    public int? SequenceNumber { get; set; }
    public string ProductName { get; set; }
    public bool EnableToolBoxSupport { get; set; }
    public PartSensorUsage PartSensorUsage { get; set; }
    public PositionMode PositionMode { get; set; }
    public List<string> ProductImages { get; set; }
    public DefaultTemplates DefaultTemplate { get; set; }
    public PartUnlockingBehaviour PartUnlockingBehaviour { get; set; }
    public List<ISequenceStep> SequenceSteps { get; set; }

    public IEnumerable<SelectListItem> SelectableOperatingModes { get; set; }
    public OperatingMode SelectedOperatingMode { get; set; }
    public TypePlate TypePlateData { get; set; }
    public bool IsMessageInProcessActivated { get; set; }

    /// <summary>
    /// Assigns the Sequence's own objects and lists, replacing those the constructor made, and
    /// SequenceIsValidForOperationMode becomes the selected mode. TypePlateData and
    /// IsMessageInProcessActivated stay unset for the caller.
    /// </summary>
    public static CreateOrEditViewModel ToViewModel(Sequence sequence)
    {
        return new CreateOrEditViewModel()
        {
            SequenceIdentifier = sequence.SequenceIdentifier,
            SequenceNumber = sequence.SequenceNumber,
            ProductName = sequence.ProductName,
            ProductImages = sequence.ProductImages,
            DefaultTemplate = sequence.DefaultTemplate,
            PartUnlockingBehaviour = sequence.PartUnlockingBehaviour,
            SequenceSteps = sequence.SequenceSteps,
            PositionMode = sequence.PositionMode,
            EnableToolBoxSupport = sequence.EnableToolBoxSupport,
            SelectableOperatingModes = new OperatingModeProvider().All(),
            SelectedOperatingMode = sequence.SequenceIsValidForOperationMode,
            PartSensorUsage = sequence.PartSensorUsage
        };
    }
}
