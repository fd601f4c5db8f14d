using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Security;

namespace Norlerex.DrariNo.Integration.Properties
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [DebuggerNonUserCode]
        [ApplicationScopedSetting]
        public SecureString Secured => (SecureString)this["Secured"];
    }
}
