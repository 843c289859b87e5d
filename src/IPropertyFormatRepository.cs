/*
 * Declares read-only access to property formats, either one by key or a paged list. The short
 * overloads forward the shared Default options instances.
 */
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// AllowDeleted is false unless set, and the key-only GetAsync overload always passes that default.
/// </summary>
public record GetPropertyFormatOptions(bool AllowDeleted = false)
{
    public static readonly GetPropertyFormatOptions Default = new();
}

public record ListPropertyFormatOptions : ListOptions
{
    public static readonly ListPropertyFormatOptions Default = new ListPropertyFormatOptions();

    /// <summary>
    /// Passes 0 and 100 to the ListOptions base constructor, so every instance, including Default,
    /// starts from those values.
    /// </summary>
    public ListPropertyFormatOptions() : base(0, 100)
    {
    }
}

public interface IPropertyFormatRepository
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<IPropertyFormat> GetAsync(string key, GetPropertyFormatOptions options, CancellationToken cancellationToken = default);
    Task<IPropertyFormat> GetAsync(string key, CancellationToken cancellationToken = default)
        => GetAsync(key, GetPropertyFormatOptions.Default, cancellationToken);

    Task<IPagedEnumerable<IPropertyFormat>> ListAsync(ListPropertyFormatOptions options, CancellationToken cancellationToken = default);
    Task<IPagedEnumerable<IPropertyFormat>> ListAsync(CancellationToken cancellationToken = default)
        => ListAsync(ListPropertyFormatOptions.Default, cancellationToken);
}
