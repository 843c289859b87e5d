namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Options for <see cref="IContentTypeRepository.CreateAsync(Models.ContentType,CreateContentTypeOptions,CancellationToken)"/>.
/// </summary>
public record CreateContentTypeOptions
{
    /// <summary>
    /// Default options.
    /// </summary>
    public static readonly CreateContentTypeOptions Default = new ();
}
