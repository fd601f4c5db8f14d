using System;
using System.ComponentModel;
using System.Windows;

namespace Norlerex.Common.WPF
{
    /// <summary>
    /// Binding source for one key: Value is the current translation and is announced again whenever
    /// the language changes. The weak listener lets the data be collected with its binding.
    /// </summary>
    public class TranslationData : IWeakEventListener, INotifyPropertyChanged
    {
        private readonly string Key;

        public TranslationData(string key)
        {
            Key = key;
            LanguageChangedEventManager.AddListener(TranslationManager.Instance, this);
        }

        public object Value => TranslationManager.Instance.Translate(Key);

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType != typeof(LanguageChangedEventManager)) return false;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            return true;
        }
    }
}
