/*
 * JSON body bound by StartUpController.Save: the minimum and maximum for each of the X, Y and Z
 * axes, plus three LED check flags.
 */
namespace Norlerex.Pks.Website.Areas.Service.StartUp
{
    public sealed class StartUpPostViewModel
    {
        public int MinXValue { get; set; }
        public int MaxXValue { get; set; }
        public int MinYValue { get; set; }
        public int MaxYValue { get; set; }
        public int MinZValue { get; set; }
        public int MaxZValue { get; set; }

        public bool IsLedReadyWorking { get; set; }

        public bool IsLedIoWorking { get; set; }

        public bool IsLedNioWorking { get; set; }
    }
}
