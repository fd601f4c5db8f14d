
/*
 * Immutable message holding the scanned barcode text, set once through the constructor.
 */
namespace Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process
{
    public class BarcodeIsScanned
    {
        public string BarCode { get; }

        public BarcodeIsScanned(string barCode)
        {
            BarCode = barCode;
        }
    }
}
