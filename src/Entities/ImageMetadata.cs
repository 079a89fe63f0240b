/*
 * A name and value pair attached to one DocumentImage; tests show a row with nothing set is
 * rejected at SaveChanges.
 */
namespace Brateria.Metadata.Entities
{
    public class ImageMetadata
    {
        public int Id { get; set; }
        public int DocumentImageId { get; set; }
        public DocumentImage DocumentImage { get; set; }
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }
    }
}
