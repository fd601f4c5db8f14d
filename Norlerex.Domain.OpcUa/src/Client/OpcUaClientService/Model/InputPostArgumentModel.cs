/*
 * Carries one method input argument as posted by a caller;
 * OpcUaClientService.PrepareInputArguments turns it into a call value.
 */
namespace Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model
{
    public class InputPostArgumentModel
    {
        public string Value { get; set; }

        public string DataTypeId { get; set; }

        public object UseThisPropertyWhenYouNeedSomethingElse { get; set; }

        public bool IsEnum { get; set; }

        public bool IsArray { get; set; }
    }
}
