namespace Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model
{
    public enum ErrorCategory
    {
        Error = 0,
        Warning = 1,
        Info = 2
    }
}
