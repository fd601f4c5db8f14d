/*
 * Adds data-annotation validation to a view model and reports the errors through
 * INotifyDataErrorInfo. Every property change notified through this class starts a validation run
 * on a background task. The run fills a per-property error map that GetErrors and HasErrors read,
 * and raises ErrorsChanged for each property whose entry is removed or replaced.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Norlerex.Wpf.Standard.Base.ViewModel;

public class ValidatableViewModel : ViewModelBase, INotifyDataErrorInfo
{
    /// <summary>
    /// Maps a property name to its error messages; the empty-string key holds errors that belong to
    /// no property.
    /// </summary>
    private readonly ConcurrentDictionary<string, List<string>> Errors = new();
    private readonly object Lock = new();
    public bool DisableValidation { get; set; }

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    public IEnumerable GetErrors(string propertyName)
    {
        // A null name reads the object-level entry under the empty key; an unknown name returns
        // null.
        Errors.TryGetValue(propertyName ?? string.Empty, out var errors);
        return errors;
    }


    public bool HasErrors => Errors.Any(kv => kv.Value != null && kv.Value.Count > 0);

    /// <summary>
    /// Hides the base method rather than overriding it, so only calls bound to this class trigger
    /// validation.
    /// </summary>
    protected new void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        base.NotifyPropertyChanged(propertyName);

        // Validation runs in the background without being awaited, so ErrorsChanged can fire on a
        // thread-pool thread.
        if (!DisableValidation) ValidateAsync();
    }


    public void OnErrorsChanged(string propertyName)
    {
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
    }

    public Task ValidateAsync()
    {
        return Task.Run(() => { Validate(); });
    }

    public void Validate()
    {
        // The lock keeps overlapping background runs from interleaving their updates to the map.
        lock (Lock)
        {
            var validationContext = new ValidationContext(this, null, null);
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(this, validationContext, results, true);

            // Drops every entry whose key no current result names. Because All is true over an
            // empty name list, the object-level key is dropped here unless some result names the
            // empty string.
            foreach (var kv in Errors.ToList())
                if (results.All(r => r.MemberNames.All(m => m != kv.Key)))
                {
                    Errors.TryRemove(kv.Key, out _);
                    OnErrorsChanged(kv.Key);
                }

            // A result naming several members is counted once under each. For example, one result
            // naming A and B gives the groups A and B, each holding that result.
            var errorGroups = results.SelectMany(r => r.MemberNames, (r, m) => new {r, m })
                .GroupBy(c => c.m, c => c.r)
                .Select(g => g);

            foreach (var errorGroup in errorGroups)
            {
                var messages = errorGroup.Select(r => r.ErrorMessage).ToList();

                // Each named member's list is replaced as a whole, and ErrorsChanged fires even if
                // the messages did not change.
                if (Errors.ContainsKey(errorGroup.Key)) Errors.TryRemove(errorGroup.Key, out _);

                Errors.TryAdd(errorGroup.Key, messages);
                OnErrorsChanged(errorGroup.Key);
            }


            // Results that name no member are stored under the empty key, and no ErrorsChanged is
            // raised for them.
            var modelErrors = results.Where(r => !r.MemberNames.Any()).ToList();

            if (modelErrors.Any())
            {
                var messages = modelErrors.Select(c => c.ErrorMessage).ToList();
                Errors.TryRemove(string.Empty, out _);
                Errors.TryAdd(string.Empty, messages);
            }
        }
    }
}
