namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Structs
{
    /// <summary>
    /// Numbers are the type codes reported by the module, so gaps are intended and values must not
    /// be renumbered.
    /// </summary>
    public enum FieldBusTypes
    {
        /// <summary>
        /// None means no module type was reported, Undefined (255) means the code is unknown.
        /// </summary>
        None = 0,

        CanOpen = 4,

        /// <summary>
        /// Not PKS CCLink
        /// </summary>
        CcLink = 5,

        CompoNet = 6,

        /// <summary>
        /// Not PKS DeviceNet
        /// </summary>
        DeviceNet = 8,

        Ethercat = 9,

        EthernetIp = 10,

        /// <summary>
        /// Not PKS ModbusTcp
        /// </summary>
        OpenmodbusTcp = 18,

        ProfiBus = 19,

        ProfiNet = 21,

        Sercosiii = 24,

        /// <summary>
        /// Not PKS PowerLink
        /// </summary>
        PowerLink = 26,

        Undefined = 255
    }
}
