/*
 * The record form of IContentMetadata. An empty Key leaves the key to the repository.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// The metadata that all versions of a content item share.
/// </summary>
public record ContentMetadata : IContentMetadata
{
    public string Key { get; init; } = string.Empty;
    public string ContentType { get; init; } = string.Empty;
    public string? Container { get; init; }
    public string? Owner { get; init; }
    public DateTimeOffset? Deleted { get; init; }
}
