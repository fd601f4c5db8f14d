namespace Norlerex.Pks.Website.Areas.Service.StartUp
{
    /// <summary>
    /// The light tests the start-up page sends to LedSetter.
    /// </summary>
    public enum LedMode
    {
        SetReady,
        RemoveReady,
        SetIo,
        SetNio,
        RemoveIoAndNio,
        SetAllLeds,
        RemoveAllLeds
    }
}
