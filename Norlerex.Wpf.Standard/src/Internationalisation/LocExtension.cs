/*
 * A XAML markup extension that shows a translated string and keeps it current when the language
 * changes. ProvideValue records the target element and property, registers the extension with
 * LocalizationManager, and returns the current translation. LocalizationManager later calls
 * UpdateVisibleContent to push a new translation into each recorded target, and calls
 * IsControlAlive to drop extensions whose elements are gone. Targets are held through weak
 * references, so a registered extension does not keep its element alive.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;

namespace Norlerex.Wpf.Standard.Internationalisation;

[MarkupExtensionReturnType(typeof(object))]
[ContentProperty("TranslationName")]
public class LocExtension : MarkupExtension, ILocExtension
{
    /// <summary>
    /// Holds the single target element in the common case of one direct use.
    /// </summary>
    private WeakReference TargetObject;
    /// <summary>
    /// Set only when the first target was not a DependencyObject; later targets are then added here
    /// instead of to TargetObject.
    /// </summary>
    private List<WeakReference> TargetObjects;
    private DependencyProperty TargetProperty;

    public LocExtension()
    {
    }

    public LocExtension(string translationKey)
    {
        TranslationName = translationKey;
    }

    /// <summary>
    /// ProvideValue replaces this property whenever the XAML engine supplies a value target.
    /// </summary>
    public LocExtension(DependencyProperty targetProperty)
    {
        TargetProperty = targetProperty;
    }

    public string TranslationName { get; set; }


    public bool IsControlAlive
    {
        get
        {
            // ProvideValue sets one of the two references before registering the extension. In
            // list form, one live entry is enough.
            if (TargetObjects != null)
            {
                foreach (var targetObject in TargetObjects)
                    if (targetObject.IsAlive)
                        return true;

                return false;
            }

            return TargetObject.IsAlive;
        }
    }

    public void UpdateVisibleContent(string translation)
    {
        // Nothing is updated unless a dependency property was recorded.
        var targetProp = TargetProperty;

        if (targetProp != null)
        {
            if (TargetObject != null)
            {
                var depObj = TargetObject.Target as DependencyObject;

                if (depObj != null) depObj.SetValue(targetProp, translation);
            }
            else if (TargetObjects != null)
            {
                // Entries that are not DependencyObjects, such as the property reference stored
                // first, are skipped by the cast.
                foreach (var obj in TargetObjects)
                {
                    var depObj = obj.Target as DependencyObject;

                    if (depObj != null) depObj.SetValue(targetProp, translation);
                }
            }
        }
    }


    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        var valueTarget = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;

        if (valueTarget != null)
        {
            TargetProperty = valueTarget.TargetProperty as DependencyProperty;

            if (TargetProperty != null)
            {
                if (valueTarget.TargetObject is DependencyObject)
                {
                    var target = new WeakReference(valueTarget.TargetObject);

                    // Once the list exists, the extension is already registered, so further
                    // targets are only added to it.
                    if (TargetObjects != null)
                    {
                        TargetObjects.Add(target);
                    }
                    else
                    {
                        TargetObject = target;
                        LocalizationManager.AddControlToMonitor(this);
                    }
                }
                else
                {
                    // When the target object is not a DependencyObject, the extension starts a
                    // list whose first entry references the property, registers, and returns
                    // itself, so the XAML engine can call ProvideValue again for each real target.
                    TargetObjects = new List<WeakReference>();
                    TargetObjects.Add(new WeakReference(TargetProperty));
                    LocalizationManager.AddControlToMonitor(this);

                    return this;
                }
            }
        }

        // Returns the translated text, or the key itself when no translation service is active.
        return LocalizationManager.GetTranslation(this);
    }
}
