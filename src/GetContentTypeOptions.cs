namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Options for <see cref="IContentTypeRepository.GetAsync(string, GetContentTypeOptions, System.Threading.CancellationToken)"/>
/// </summary>
public record GetContentTypeOptions
{
    /// <summary>
    /// Features set with <see cref="GetContentTypeOptions"/>
    /// </summary>
    public static readonly GetContentTypeOptions Default = new ();
}
