/*
 * The built-in property formats. They are read-only and none is ever deleted, so AllowDeleted
 * changes nothing.
 */
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// In-memory <see cref="IPropertyFormatRepository"/> of the built-in formats.
/// </summary>
public sealed class PropertyFormatRepository : IPropertyFormatRepository
{
    private static readonly PropertyFormat[] Formats =
        new[] { "string", "integer", "float", "boolean", "dateTime" }.Select(key => new PropertyFormat { Key = key }).ToArray();

    public Task<IPropertyFormat> GetAsync(string key, GetPropertyFormatOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(key);
        ArgumentNullException.ThrowIfNull(options);
        IPropertyFormat format = Formats.FirstOrDefault(f => f.Key == key)
            ?? throw new KeyNotFoundException($"The property format '{key}' was not found.");
        return Task.FromResult(format);
    }

    public Task<IPagedEnumerable<IPropertyFormat>> ListAsync(ListPropertyFormatOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        return Task.FromResult<IPagedEnumerable<IPropertyFormat>>(new PagedEnumerable<IPropertyFormat>(Formats, options));
    }
}
