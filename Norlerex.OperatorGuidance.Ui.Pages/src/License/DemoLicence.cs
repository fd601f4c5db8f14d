namespace Norlerex.License.Wpf.Controls.License.Activation
{
    /// <summary>
    /// Set when the user chose to use the program as a demo in the activation window; it lasts
    /// for this run of the program only.
    /// </summary>
    public class DemoLicence
    {
        public bool IsDemoLicence { get; set; }
    }
}
