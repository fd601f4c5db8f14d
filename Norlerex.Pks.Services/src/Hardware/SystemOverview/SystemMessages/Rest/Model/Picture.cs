/*
 * Describes an image by title, caption and address string.
 */
namespace Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model
{
    public sealed class Picture
    {
        public string Title { get; set; }
        public string Caption { get; set; }
        public string Url { get; set; }
    }
}
