/*
 * Describes one kind of system message: a numeric code plus title and solution keys that are later
 * passed to the translation service.
 */
namespace Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage
{
    public class PossibleMessage
    {
        public PossibleMessage(int code, string title, string solution)
        {
            Code = code;
            Title = title;
            Solution = solution;
        }

        public int Code { get; set; }

        public string Title { get; set; }

        public string Solution { get; set; }
    }
}
