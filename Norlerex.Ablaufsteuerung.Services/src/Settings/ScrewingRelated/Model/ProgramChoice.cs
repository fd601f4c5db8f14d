/*
 * Six program-choice values numbered 0 to 5 in declared order, so reordering changes their numeric
 * values.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScrewingRelated.Model
{
    public enum ProgramChoice
    {
        PgChoiceIo = 0,
        PgChoiceFieldbus,
        PgChoiceInternalLogic,
        PgChoiceSetup,
        PgChoiceDisplay,
        PgChoiceBarcode
    }
}
