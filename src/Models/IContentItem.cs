/*
 * One version of a content item in one locale, with its metadata. Property values are kept as
 * text and checked against the formats of the content type.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// One version of a content item in one locale.
/// </summary>
public interface IContentItem : IContentMetadata
{
    string Locale { get; }
    string? Version { get; }
    VersionStatus Status { get; }
    string DisplayName { get; }
    IDictionary<string, string?> Properties { get; }
    DateTimeOffset? DelayPublishUntil { get; }
}
