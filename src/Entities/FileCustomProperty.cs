/*
 * A name and value pair attached to one DocumentFile; unlike its siblings it declares no Id.
 */
namespace Brateria.Metadata.Entities
{
    public class FileCustomProperty
    {
        public int DocumentFileId { get; set; }
        public DocumentFile DocumentFile { get; set; }
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }
    }
}
