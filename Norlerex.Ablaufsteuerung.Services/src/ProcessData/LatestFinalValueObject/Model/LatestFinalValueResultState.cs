/*
 * Two result states; Ok is 0, so it is the default value.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model
{
    public enum LatestFinalValueResultState
    {
        Ok,

        NotOk
    }
}
