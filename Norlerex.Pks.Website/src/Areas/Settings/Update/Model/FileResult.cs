/*
 * Reports whether an upload finished, with the file's identifier.
 */
namespace Norlerex.Pks.Website.Areas.Settings.Update.Model
{
    public class FileResult
    {
        public bool uploaded { get; set; }

        public string fileUid { get; set; }
    }
}
