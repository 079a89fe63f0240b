/*
 * Processing states of a document: zero means not started, positive values mark progress and
 * completion, and Error is negative.
 */
namespace Brateria.Metadata.Entities
{
    public enum DocumentStatus
    {
        Error = -1, // 1111111111111111111111111111111111111 (all bits 1)
        NotStarted = 0,   // 0000000000000000000000000000000000000
        InProgress = 1,   // 0000000000000000000000000000000000001
        Processed = 2     // 0000000000000000000000000000000000010
    }
}
