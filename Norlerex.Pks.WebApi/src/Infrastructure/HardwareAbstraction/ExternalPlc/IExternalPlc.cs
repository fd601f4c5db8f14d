/*
 * GPIO pin numbers for the external PLC link, split into lines read from the PLC and lines driven
 * towards it. Inputs carry a program-selected flag, a result flag, a ready flag and seven
 * program-code lines; outputs carry system OK, program OK, position detected, seven step-number
 * lines and part done.
 */
namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.ExternalPlc
{
    /// <summary>
    /// WasIo and IsReadyIndicatingThightening use pins 5 and 4, the same numbers as
    /// ToolboxPins.Pin0 and Pin1.
    /// </summary>
    public static class ExternalPlcInSignals
    {
        public const int IsSelectedProgrammSet = 66;

        public const int WasIo = 5;

        public const int IsReadyIndicatingThightening = 4;

        #region Program Code

        /// <summary>
        /// Programm0 to Programm2 use pins 67, 69 and 68, which AstPins names Io, Nio and Ready.
        /// </summary>
        public const int Programm0 = 67;

        public const int Programm1 = 69;

        public const int Programm2 = 68;

        public const int Programm3 = 45;

        public const int Programm4 = 44;

        public const int Programm5 = 23;

        public const int Programm6 = 26;

        #endregion
    }

    /// <summary>
    /// None of the output numbers repeat a number from the input class above.
    /// </summary>
    public static class ExternalPlcOutSignals
    {
        //--------------------------------
        // System Out
        /// <summary>
        /// (DO[1] )(Schraubsystem - IO (Schraubsystem ist bereit)
        /// </summary>
        public const int IsSystemOk = 47;

        /// <summary>
        /// (D0[4]) (Schraubprogramm - IO (Schraubprogramm ist bereit)
        /// </summary>
        public const int IsProgrammOk = 46;

        /// <summary>
        ///(D0[3] - Positionen erkannt
        /// </summary>
        public const int IsValidPositionDetected = 27;

        //----------------------------
        // Data OUT
        // Program Code:
        public const int IsOverStepWithNumber0 = 65;

        /// <summary>
        /// Together with IsOverStepWithNumber0, numbers 0 to 5 use the same pins as
        /// AstPins.Program1 to Program6; number 6 alone uses pin 50.
        /// </summary>
        public const int IsOverStepWithNumber1 = 22;
        public const int IsOverStepWithNumber2 = 61;
        public const int IsOverStepWithNumber3 = 30;
        public const int IsOverStepWithNumber4 = 60;
        public const int IsOverStepWithNumber5 = 31;
        public const int IsOverStepWithNumber6 = 50;

        //--------------------------------
        // System out
        public const int IsPartDone = 48;
    }
}
