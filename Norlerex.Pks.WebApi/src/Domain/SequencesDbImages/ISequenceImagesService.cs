/*
 * Declares per-sequence image storage, keyed by sequence id plus an int index for single images.
 * It covers count, read all or one, remove all, replace the list, copy between sequences, and
 * insert at an index.
 */
using System.Collections.Generic;

namespace Norlerex.Pks.WebApi.Domain.SequencesDbImages
{
    public interface ISequenceImagesService
    {
        int GetImageCount(int sequenceId);
        List<string> GetAllImages(int sequenceId);
        string GetImage(int sequenceId, int index);
        void RemoveAllImages(int sequenceId);
        void Update(int sequenceId, List<string> images);
        void CopyImages(int sourceIdentifier, int targetIdentifier);
        void InsertNewImage(int sequenceId, string image, int imageIndex);
    }
}
