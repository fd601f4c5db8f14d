/*
 * Delivers TranslationManager.LanguageChanged to listeners through the WPF weak event pattern, so
 * subscribing does not keep a listener alive. AddListener and RemoveListener go through one lazily
 * created manager. WPF calls StartListening when a source gains its first listener and
 * StopListening when it has none left. Each raised event is passed by OnLanguageChanged to
 * DeliverEvent, which forwards it to the registered listeners.
 */
using System;
using System.Windows;

namespace Norlerex.Common.WPF
{
    public class LanguageChangedEventManager : WeakEventManager
    {
        public static void AddListener(TranslationManager source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(TranslationManager source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            DeliverEvent(sender, e);
        }

        protected override void StartListening(object source)
        {
            ((TranslationManager) source).LanguageChanged += OnLanguageChanged;
        }

        protected override void StopListening(object source)
        {
            ((TranslationManager) source).LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Looks up the manager registered for this type, and creates and registers one on first
        /// use, so every later call shares it.
        /// </summary>
        private static LanguageChangedEventManager CurrentManager
        {
            get
            {
                var type = typeof (LanguageChangedEventManager);
                var languageChangedEventManager = (LanguageChangedEventManager) GetCurrentManager(type);
                if (languageChangedEventManager == null)
                {
                    languageChangedEventManager = new LanguageChangedEventManager();
                    SetCurrentManager(type, languageChangedEventManager);
                }
                return languageChangedEventManager;
            }
        }
    }
}
