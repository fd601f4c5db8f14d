/*
 * Stores each sequence's images as strings in SequenceImages rows, keyed by sequence id and a
 * zero-based ImageIndex. Update replaces all of a sequence's images: it deletes them, then
 * reinserts the list, using list position as the index. CopyImages reads the source images one
 * index at a time and adds them under the target id. Reads return every image in index order, a
 * single image by index, or a count.
 */
using System.Collections.Generic;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.SequencesDbImages
{
    public class SequenceImagesService : ISequenceImagesService
    {
        private readonly IDataAccess DataAccess;

        public SequenceImagesService(IDataAccess dataAccess)
        {
            DataAccess = dataAccess;
        }

        public int GetImageCount(int sequenceId)
        {
            // SQL count(Image) skips rows whose Image is null, so such rows are left out of the
            // count.
            var selsectImages =
                "Select count(Image) from SequenceImages where SequenceIdentifier = @sequenceId";

            return DataAccess.FirstOrDefault<int>(selsectImages, new {sequenceId});
        }

        public List<string> GetAllImages(int sequenceId)
        {
            var selsectImages = "Select Image from SequenceImages where SequenceIdentifier = @sequenceId"
                                + " order by ImageIndex asc";

            return DataAccess.ToList<string>(selsectImages, new {sequenceId});
        }

        public string GetImage(int sequenceId, int index)
        {
            var selsectImages = "Select Image from SequenceImages where SequenceIdentifier = @sequenceId"
                                + " and ImageIndex = @index";

            return DataAccess.FirstOrDefault<string>(selsectImages, new {sequenceId, index});
        }

        public void Update(int sequenceId, List<string> images)
        {
            // The delete and inserts are separate statements. If an insert throws, the removed
            // rows are not restored here.
            RemoveAllImages(sequenceId);
            InsertNewImages(sequenceId, images);
        }

        public void CopyImages(int sourceIdentifier, int targetIdentifier)
        {
            var imageCountSource = GetImageCount(sourceIdentifier);
            // Relies on indexes running from 0 to count minus 1, as InsertNewImages writes them.
            // For a count of 3, indexes 0, 1 and 2 are copied. The target's existing images are
            // not removed first.
            for (var i = 0; i < imageCountSource; i++)
            {
                var imageSource = GetImage(sourceIdentifier, i);
                InsertNewImage(targetIdentifier, imageSource, i);
            }
        }

        private void InsertNewImages(int sequenceId, List<string> images)
        {
            for (var i = 0; i < images.Count; i++)
            {
                var image = images[i];
                // The list position becomes the ImageIndex, so images[0] is stored at 0 and
                // GetAllImages returns the list in its original order.
                InsertNewImage(sequenceId, image, i);
            }
        }

        public void InsertNewImage(int sequenceId, string image, int imageIndex)
        {
            DataAccess.Execute(@"INSERT INTO SequenceImages (SequenceIdentifier, ImageIndex,Image) VALUES(@sequenceId, @imageIndex, @image);",
                new {sequenceId, imageIndex, image});
        }

        public void RemoveAllImages(int sequenceId)
        {
            var delete = "Delete from SequenceImages where SequenceIdentifier = @sequenceId";
            DataAccess.Execute(delete, new {sequenceId});
        }
    }
}
