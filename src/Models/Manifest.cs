/*
 * The record form of IManifest, empty by default. It is what a JSON package holds.
 */
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// What a package holds.
/// </summary>
public record Manifest : IManifest
{
    public IEnumerable<PropertyGroup> PropertyGroups { get; init; } = Array.Empty<PropertyGroup>();
    public IEnumerable<ContentType> ContentTypes { get; init; } = Array.Empty<ContentType>();
    public IEnumerable<PropertyFormat> PropertyFormats { get; init; } = Array.Empty<PropertyFormat>();
    public IEnumerable<ContentItem> ContentItems { get; init; } = Array.Empty<ContentItem>();
}
