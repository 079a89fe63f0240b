/*
 * A stored document with its name, processing status and three child collections. Each collection
 * starts empty, so children can be added before the document is first saved.
 */
using System.Collections.Generic;

namespace Brateria.Metadata.Entities
{
    public class DocumentFile
    {
        public int Id { get; set; }
        /// <summary>
        /// Must be unique: tests show a second document named "a" fails at SaveChanges.
        /// </summary>
        public string FileName { get; set; }
        public DocumentStatus Status { get; set; }
        public ICollection<FileCustomProperty> CustomProperties { get; set; } = new List<FileCustomProperty>();
        public ICollection<EmbeddedFile> EmbeddedFiles { get; set; } = new List<EmbeddedFile>();
        public ICollection<DocumentImage> Images { get; set; } = new List<DocumentImage>();
    }
}
