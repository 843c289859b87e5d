/*
 * Points at content by key, optionally narrowed to one locale and, through Version, to one
 * version of it.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// A reference to a content item, a locale of it or one of its versions.
/// </summary>
public record ContentReference(string Key, string? Locale = null)
{
    public string? Version { get; init; }
}
