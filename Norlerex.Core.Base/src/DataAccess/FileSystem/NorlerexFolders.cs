/*
 * Resolves an application folder by joining a root, a fixed company segment and the application
 * name, and tries to create that folder on construction. The static factories pick the root, and
 * GetFullPathFor joins a file name onto the folder. Creation errors are swallowed, so the folder
 * can still be missing afterwards.
 */
using System;
using System.IO;

namespace Norlerex.Core.Base.DataAccess.FileSystem;

public class NorlerexFolders
{
    private readonly string RootFolder;

    private readonly string YourApplicationName;

    private readonly string Company = "Example Tools Ltd";

    private NorlerexFolders(string rootFolder, string yourApplicationName)
    {
        RootFolder = rootFolder;
        YourApplicationName = yourApplicationName;
        // Runs during construction, so every factory returns an instance whose folder has already
        // been attempted.
        EnsureFolderIsPresent();
    }

    /// <summary>
    /// Recomputed on every access; the company segment always sits between the root and the
    /// application name.
    /// </summary>
    public string Folder => Path.Combine(RootFolder, Company, YourApplicationName);

    public static NorlerexFolders SystemWide(string yourApplicationName)
    {
        string systemWide = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        return new NorlerexFolders(systemWide, yourApplicationName);
    }

    /// <summary>
    /// C:\Users\<![CDATA[<username>]]>\AppData\Roaming\myapplication\config.json
    /// </summary>
    /// <returns>NorlerexFolders</returns>
    public static NorlerexFolders UsersRoamingProfile(string yourApplicationName)
    {
        var usersRoaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        return new NorlerexFolders(usersRoaming, yourApplicationName);
    }

    /// <summary>
    /// C:\Users\<![CDATA[<username>]]>\AppData\Local\myapplication\config.json
    /// </summary>
    /// <returns>NorlerexFolders</returns>
    public static NorlerexFolders LocalApplicationData(string yourApplicationName)
    {
        var usersLocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        return new NorlerexFolders(usersLocalAppData, yourApplicationName);
    }

    /// <summary>
    /// C:\Users\<![CDATA[<username>]]>\AppData\Local\Temp\myapplication\
    /// </summary>
    /// <returns>NorlerexFolders</returns>
    public static NorlerexFolders Temp(string yourApplicationName)
    {
        return new NorlerexFolders(Path.GetTempPath(), yourApplicationName);
    }

    /// <summary>
    /// C:\Users\<![CDATA[<username>]]>\AppData\Local\Temp\myapplication\UnitTests\config.json
    /// </summary>
    /// <returns>NorlerexFolders</returns>
    public static NorlerexFolders UnitTest()
    {
        string unitTestFolder = Guid.NewGuid().ToString().Replace("-", string.Empty);
        // Each call gets a new GUID-named subfolder under UnitTests, so tests do not share files.
        // The backslash forms a nested path on Windows only.
        return new NorlerexFolders(Path.GetTempPath(), $"UnitTests\\{unitTestFolder}");
    }

    private void EnsureFolderIsPresent()
    {
        try
        {
            // CreateDirectory also creates any missing parent levels, such as the company folder.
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
    /// Subfolders inside fileName are not created here. An absolute fileName replaces the folder
    /// entirely, as Path.Combine does.
    /// </summary>
    public string GetFullPathFor(string fileName)
    {
        return Path.Combine(Folder, fileName);
    }
}
