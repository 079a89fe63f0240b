/*
 * An image owned by one DocumentFile through DocumentFileId, with its own ImageMetadata rows;
 * tests show it goes when its document is deleted.
 */
using System.Collections.Generic;

namespace Brateria.Metadata.Entities
{
    public class DocumentImage
    {
        public int Id { get; set; }
        public int DocumentFileId { get; set; }
        public DocumentFile DocumentFile { get; set; }
        public ICollection<ImageMetadata> Metadata { get; set; } = new List<ImageMetadata>();
    }
}
