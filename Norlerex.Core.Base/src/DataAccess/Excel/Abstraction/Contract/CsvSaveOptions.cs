using System.Text;

namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract;

public class CsvSaveOptions
{
    /// <summary>
    /// The character to use as a column delimiter in
    /// the exported csv file.
    /// </summary>
    public char Separator { get; set; }

    /// <summary>
    /// Encoding.Default is UTF-8 on .NET Core and later.
    /// </summary>
    public Encoding Encoding { get; set; } = Encoding.Default;
}
