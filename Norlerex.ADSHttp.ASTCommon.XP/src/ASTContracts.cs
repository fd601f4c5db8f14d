namespace Norlerex.ADSHttp.ASTCommon.XP
{
    // The contracts under which a controller's data objects are exported (MEF): a device takes
    // each of its parts by its contract.
    public interface IASTLicenceReader { }
    public interface IASTProgData { }
    public interface IASTActualData { }
    public interface IASTGeneralSettings { }
    public interface IASTDeleteAllScrewProgs { }
    public interface IASTGetProgramInfo { }
    public interface IASTGetProgramInfoEx { }
    public interface IASTBackupScrewProgs { }
    public interface IASTBackupSysSettings { }
    public interface IASTCurveData { }
    public interface IASTFieldBusSetting { }
    public interface IASTReadTimeData { }
    public interface IASTCreateSystemImage { }
    public interface IASTAuthenticate { }
}
