/*
 * Options for deleting a content type; it has no settings, so Default serves every call.
 */
namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Options for <see cref="IContentTypeRepository.DeleteAsync(string,DeleteContentTypeOptions,CancellationToken)"/>.
/// </summary>
public record DeleteContentTypeOptions()
{
    public static readonly DeleteContentTypeOptions Default = new ();
}
