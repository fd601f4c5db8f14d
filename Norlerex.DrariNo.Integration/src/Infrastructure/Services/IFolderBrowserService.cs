using System;

namespace Norlerex.DrariNo.Integration.Infrastructure.Services
{
    /// <summary>
    /// Lets the user choose a folder; SelectedPath holds the choice after ShowDialog returned true.
    /// </summary>
    public interface IFolderBrowserService
    {
        Environment.SpecialFolder RootFolder { get; set; }

        string SelectedPath { get; set; }

        bool ShowDialog();
    }
}
