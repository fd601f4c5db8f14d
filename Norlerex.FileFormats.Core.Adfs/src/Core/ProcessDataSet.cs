namespace Norlerex.FileFormats.Core.Standard.Model.Parameters
{
    /// <summary>
    /// A named process parameter; Value is a text or a list of nested ProcessDataSet.
    /// </summary>
    public class ProcessDataSet
    {
        public string TextIdentifier { get; set; }
        public object Value { get; set; }
    }
}
