/*
 * The base types that every content type derives from.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// The known content base types.
/// </summary>
public static class ContentBaseType
{
    public const string Page = "page";
    public const string Component = "component";
    public const string Media = "media";
    public const string Folder = "folder";

    public static readonly IReadOnlyCollection<string> All = new[] { Page, Component, Media, Folder };
}
