/*
 * Holds one barcode position: its character and whether the position is used, and ToString renders
 * both on one line.
 */
namespace Norlerex.OperatorGuidance.Services.Data.Barcodes
{
    public class BarcodeDigitConfiguration
    {
        public bool IsUsed { get; set; }

        public char Character { get; set; }

        public override string ToString()
        {
            return $"IsUsed: {IsUsed}; Character: {Character}";
        }
    }
}
