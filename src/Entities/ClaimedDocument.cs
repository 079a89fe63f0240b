/*
 * Row shape holding only a document's Id and FileName, filled by raw SQL over DocumentFiles.
 */
namespace Brateria.Metadata.Entities
{
    public class ClaimedDocument
    {
        public int Id { get; set; }
        public string FileName { get; set; }
    }
}
