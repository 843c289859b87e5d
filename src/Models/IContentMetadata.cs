/*
 * What a content item is, apart from its versions: its key, content type, where it lies and who
 * owns it, and when it was soft-deleted.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// The metadata that all versions of a content item share.
/// </summary>
public interface IContentMetadata
{
    string Key { get; }
    string ContentType { get; }
    string? Container { get; }
    string? Owner { get; }
    DateTimeOffset? Deleted { get; }
}
