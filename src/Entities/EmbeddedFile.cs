/*
 * A named file embedded in one DocumentFile through DocumentFileId, removed when that document is
 * deleted.
 */
namespace Brateria.Metadata.Entities
{
    public class EmbeddedFile
    {
        public int Id { get; set; }
        public int DocumentFileId { get; set; }
        public DocumentFile DocumentFile { get; set; }
        public string FileName { get; set; }
    }
}
