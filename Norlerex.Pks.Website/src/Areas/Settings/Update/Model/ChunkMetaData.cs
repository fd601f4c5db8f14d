/*
 * Carries metadata for one piece of a chunked file upload: the upload it belongs to, the file's
 * name, path and type, and the chunk's position and totals.
 */
namespace Norlerex.Pks.Website.Areas.Settings.Update.Model
{
    public class ChunkMetaData
    {
        public string UploadUid { get; set; }

        public string FileName { get; set; }

        public string RelativePath { get; set; }

        public string ContentType { get; set; }
        
        public long ChunkIndex { get; set; }
        
        public long TotalChunks { get; set; }
        
        public long TotalFileSize { get; set; }
    }
}
