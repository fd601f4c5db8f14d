using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Sequences;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.Website.Areas.Sequences.Overview;

/// <summary>
/// The list of sequences, ordered by number, from which a sequence is created, edited or copied; a failed
/// copy comes back here.
/// </summary>
public sealed class OverviewController : SequencesBaseController
{
    private readonly ITranslationService TranslationService;
    private readonly ISequenceService SequenceService;

    public OverviewController(ITranslationService translationService, ISequenceService sequenceService)
    {
        TranslationService = translationService;
        SequenceService = sequenceService;
    }

    public async Task<IActionResult> Index()
    {
        try
        {
            var sequences = await SequenceService.GetAll();
            return View("Index", sequences.OrderBy(x => x.SequenceNumber).ToList());
        }
        catch (Exception e)
        {
            return View("Index", new List<Sequence>()).WithFailure(TranslationService, e);
        }
    }
}
