/*
 * Keeps a static registry of localized markup extensions and the active translation service.
 * ChangeCulture swaps the service, sets the UI culture and pushes fresh translations into every
 * registered extension. Registration counts additions and, after CleanUpAfterXItems of them,
 * rebuilds the registry without extensions whose elements have been collected.
 */
using Norlerex.Core.Internationalisation.Language;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;

namespace Norlerex.Wpf.Standard.Internationalisation;

public static class LocalizationManager
{
    /// <summary>
    /// With the default of 50, cleanup runs on the 51st addition since the last one, because the
    /// check is strictly greater.
    /// </summary>
    public static int CleanUpAfterXItems { get; set; } = 50;

    private static ITranslationService TranslationService;
    private static ConcurrentBag<ILocExtension> ControlsMonitored = new();
    private static readonly object SyncRoot = new();
    private static int ItemsAddedSincleLastCleanup;

    public static void ChangeCulture(ITranslationService translationService, string cultureIsoCode)
    {
        TranslationService = translationService;
        // Only the calling thread's UI culture is changed.
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureIsoCode);
        UpdateAllControls();
    }

    public static void AddControlToMonitor(ILocExtension control)
    {
        ControlsMonitored.Add(control);
        Interlocked.Increment(ref ItemsAddedSincleLastCleanup);
        CleanUpIfNecessary();
    }

    public static string GetTranslation(string textIdentifier)
    {
        // Falls back to the key itself when there is no service or it has no loaded language.
        if (TranslationService == null || TranslationService.TranslationForSingleLanguage == null) return textIdentifier;

        return TranslationService.Translate(textIdentifier);
    }

    public static string GetTranslation(ILocExtension control)
    {
        if (TranslationService == null || TranslationService.TranslationForSingleLanguage == null)
            return control.TranslationName;

        return TranslationService.Translate(control.TranslationName);
    }

    private static void CleanUpIfNecessary()
    {
        // Checked again inside the lock, so only one caller cleans up after the threshold is
        // crossed.
        if (ItemsAddedSincleLastCleanup > CleanUpAfterXItems)
            lock (SyncRoot)
            {
                if (ItemsAddedSincleLastCleanup > CleanUpAfterXItems)
                {
                    RemoveControlsNotAlive();
                    ItemsAddedSincleLastCleanup = 0;
                }
            }
    }

    /// <summary>
    /// Builds a new bag containing only live extensions and swaps the reference, instead of
    /// removing items from the bag being read.
    /// </summary>
    private static void RemoveControlsNotAlive()
    {
        var controls = new ConcurrentBag<ILocExtension>();

        foreach (var control in ControlsMonitored)
            if (control.IsControlAlive)
                controls.Add(control);

        ControlsMonitored = controls;
    }

    private static void UpdateAllControls()
    {
        // Enumerating a ConcurrentBag walks a snapshot, so controls added meanwhile wait for the
        // next culture change.
        foreach (var control in ControlsMonitored)
        {
            var translation = GetTranslation(control);
            control.UpdateVisibleContent(translation);
        }
    }
}
