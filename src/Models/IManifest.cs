/*
 * The contents of a package: property groups, content types, property formats and content items.
 */
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// What a package holds.
/// </summary>
public interface IManifest
{
    IEnumerable<PropertyGroup> PropertyGroups { get; }
    IEnumerable<ContentType> ContentTypes { get; }
    IEnumerable<PropertyFormat> PropertyFormats { get; }
    IEnumerable<ContentItem> ContentItems { get; }
}
