/*
 * Lets XAML bind a property to a translated string by key. It returns a binding to the Value
 * property of a new TranslationData created for that key.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlerex.Common.WPF
{
    public class TranslateExtension : MarkupExtension
    {
        private string _key;

        public TranslateExtension(string key)
        {
            _key = key;
        }

        /// <summary>
        /// Maps the constructor argument to Key, so XAML serialization can write the key back as a
        /// positional argument.
        /// </summary>
        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var translationData = new TranslationData(_key);
            var binding = new Binding("Value")
            {
                Source = translationData
            };
            return binding.ProvideValue(serviceProvider);
        }
    }
}
