using System;
using System.IO;

namespace Norlerex.Core.Base.DataAccess.FileSystem;

/// <summary>
/// Per-application data folder under a system root, laid out as root, company name, application
/// name; the folder is created when the instance is built.
/// </summary>
public class NorlerexFolders
{
    private readonly string RootFolder;

    private readonly string YourApplicationName;

    private readonly string Company = "Example Tools Ltd";

    private NorlerexFolders(string rootFolder, string yourApplicationName)
    {
        RootFolder = rootFolder;
        YourApplicationName = yourApplicationName;
        // Runs after both fields are set, because Folder is built from them.
        EnsureFolderIsPresent();
    }

    /// <summary>
    /// For example, with root "C:\ProgramData" and application "Tool", this gives
    /// "C:\ProgramData\Example Tools Ltd\Tool".
    /// </summary>
    public string Folder => Path.Combine(RootFolder, Company, YourApplicationName);

    public static NorlerexFolders SystemWide(string yourApplicationName)
    {
        // The root is shared by all users of the machine, so writing there may need extra rights.
        string systemWide = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        var folder = new NorlerexFolders(systemWide, yourApplicationName);
        return folder;
    }

    /// <summary>
    /// C:\Users\<![CDATA[<username>]]>\AppData\Roaming\myapplication\config.json
    /// </summary>
    /// <returns>NorlerexFolders</returns>
    public static NorlerexFolders UsersRoamingProfile(string yourApplicationName)
    {
        var usersRoaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        var folder = new NorlerexFolders(usersRoaming, yourApplicationName);
        return folder;
    }

    /// <summary>
    /// C:\Users\<![CDATA[<username>]]>\AppData\Local\myapplication\config.json
    /// </summary>
    /// <returns>NorlerexFolders</returns>
    public static NorlerexFolders LocalApplicationData(string yourApplicationName)
    {
        var usersLocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        var folder = new NorlerexFolders(usersLocalAppData, yourApplicationName);
        return folder;
    }

    /// <summary>
    /// C:\Users\<![CDATA[<username>]]>\AppData\Local\Temp\myapplication\
    /// </summary>
    /// <returns>NorlerexFolders</returns>
    public static NorlerexFolders Temp(string yourApplicationName)
    {
        var folder = new NorlerexFolders(Path.GetTempPath(), yourApplicationName);
        return folder;
    }

    /// <summary>
    /// C:\Users\<![CDATA[<username>]]>\AppData\Local\Temp\myapplication\UnitTests\config.json
    /// </summary>
    /// <returns>NorlerexFolders</returns>
    public static NorlerexFolders UnitTest()
    {
        // A fresh GUID without dashes per call gives each test run its own 32-character folder
        // under "UnitTests".
        string unitTestFolder = Guid.NewGuid().ToString().Replace("-", string.Empty);
        // The backslash makes Path.Combine treat this as two nested folder levels on Windows.
        var folder = new NorlerexFolders(Path.GetTempPath(), $"UnitTests\\{unitTestFolder}");
        return folder;
    }

    private void EnsureFolderIsPresent()
    {
        try
        {
            // Any exception while creating the folder is swallowed, so the instance can exist
            // while its folder does not; later file access is where the failure shows.
            if (!Directory.Exists(Folder))
            {
                Directory.CreateDirectory(Folder);
            }
        }
        catch
        { 
            //network permission errors...
        }

    }

    /// <summary>
    /// An absolute fileName makes Path.Combine return fileName unchanged and ignore Folder.
    /// </summary>
    public string GetFullPathFor(string fileName)
    {
        return Path.Combine(Folder, fileName);
    }
}
