/*
 * Options for restoring deleted content; it has no settings, so the shared Default instance serves
 * every call.
 */
namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
///  Options for <see cref="IContentRepository.UndeleteAsync(Models.Content,UndeleteContentOptions?,CancellationToken)"/>.
/// </summary>
public record UndeleteContentOptions
{
    public static readonly UndeleteContentOptions Default = new ();
}
