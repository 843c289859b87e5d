/*
 * The record form of IContentItem. Version is set by the repository; the status starts as Draft.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// One version of a content item in one locale.
/// </summary>
public record ContentItem : ContentMetadata, IContentItem
{
    public string Locale { get; init; } = string.Empty;
    public string? Version { get; init; }
    public VersionStatus Status { get; init; }
    public string DisplayName { get; init; } = string.Empty;
    public IDictionary<string, string?> Properties { get; init; } = new Dictionary<string, string?>();
    public DateTimeOffset? DelayPublishUntil { get; init; }
}
