/*
 * Keeps content types in memory and checks each one before it is created or updated: its base
 * type, the groups, formats and patterns of its properties, and, on update, that no property is
 * dropped or changes format unless data loss warnings are ignored.
 */
using System.Text.RegularExpressions;
using Dalnonix.Cms.Preview1.Content.Models;
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// In-memory <see cref="IContentTypeRepository"/> that checks types against the property groups and
/// property formats it is given.
/// </summary>
public sealed class ContentTypeRepository : IContentTypeRepository
{
    /// <summary>
    /// Both are used only by CheckAsync, to test the groups and formats that properties name.
    /// </summary>
    private readonly IPropertyGroupRepository _groups;
    private readonly IPropertyFormatRepository _formats;
    /// <summary>
    /// The store copies the list of allowed child types and the property dictionary on the way in
    /// and out, so changing a caller's collections does not reach the stored type.
    /// </summary>
    private readonly KeyedStore<ContentType> _types = new("content type", t => t.Key, t => t with
    {
        MayContainContentTypes = t.MayContainContentTypes.ToArray(),
        Properties = new Dictionary<string, PropertyDefinition>(t.Properties),
    });

    public ContentTypeRepository(IPropertyGroupRepository groups, IPropertyFormatRepository formats)
    {
        ArgumentNullException.ThrowIfNull(groups);
        ArgumentNullException.ThrowIfNull(formats);
        _groups = groups;
        _formats = formats;
    }

    /// <summary>
    /// A missing key throws KeyNotFoundException rather than giving null.
    /// </summary>
    public Task<IContentType> GetAsync(string key, GetContentTypeOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        return Task.FromResult<IContentType>(_types.Get(key));
    }

    public Task<IPagedEnumerable<IContentType>> ListAsync(ListContentTypeOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        // An empty Sources filter keeps every type.
        IEnumerable<ContentType> types = _types.Items.Where(t => !options.Sources.Any() || options.Sources.Contains(t.Source));
        if (options.ForContainerType is not null)
        {
            // An unknown container type gives an empty listing rather than an exception.
            var allowed = _types.Contains(options.ForContainerType)
                ? _types.Get(options.ForContainerType).MayContainContentTypes
                : Enumerable.Empty<string>();
            types = types.Where(t => allowed.Contains(t.Key));
        }
        return Task.FromResult<IPagedEnumerable<IContentType>>(new PagedEnumerable<IContentType>(types, options));
    }

    /// <summary>
    /// Create runs the same checks as update and then throws if the key already exists.
    /// </summary>
    public async Task<IContentType> CreateAsync(ContentType contentType, CreateContentTypeOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(contentType);
        ArgumentNullException.ThrowIfNull(options);
        await CheckAsync(contentType, cancellationToken);
        return _types.Create(contentType);
    }

    /// <summary>
    /// Property checks run first; then, unless data loss warnings are ignored, every property of
    /// the stored type must still be there with the same format. Example: "rating" moving from
    /// "integer" to "string" throws, while a new property may be added.
    /// </summary>
    public async Task<IContentType> UpdateAsync(ContentType contentType, UpdateContentTypeOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(contentType);
        ArgumentNullException.ThrowIfNull(options);
        await CheckAsync(contentType, cancellationToken);
        if (!options.IgnoreDataLossWarnings && _types.Contains(contentType.Key))
        {
            foreach (var (name, old) in _types.Get(contentType.Key).Properties)
            {
                if (!contentType.Properties.TryGetValue(name, out var property) || property.Format != old.Format)
                {
                    throw new InvalidContentTypeException($"Updating the content type '{contentType.Key}' would lose the data of its property '{name}'.");
                }
            }
        }
        // A missing key is created only when AllowCreate is set, else KeyNotFoundException is
        // thrown.
        return _types.Update(contentType, options.AllowCreate);
    }

    public Task<IContentType> DeleteAsync(string key, DeleteContentTypeOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        // Deleting a missing key throws KeyNotFoundException.
        return Task.FromResult<IContentType>(_types.Delete(key));
    }

    public Task<bool> ExistsAsync(string key, CancellationToken cancellationToken = default)
        => Task.FromResult(_types.Contains(key));

    private async Task CheckAsync(ContentType contentType, CancellationToken cancellationToken)
    {
        // The base type must match one of the constants exactly, so "Page" fails where "page"
        // passes.
        if (!ContentBaseType.All.Contains(contentType.BaseType))
        {
            throw new InvalidContentBaseTypeException($"The base type '{contentType.BaseType}' of the content type '{contentType.Key}' is not one of {string.Join(", ", ContentBaseType.All)}.");
        }

        // The formats are fetched once, in a single page big enough for all of them, and each
        // property is checked against their keys.
        var formats = (await _formats.ListAsync(new ListPropertyFormatOptions { Take = int.MaxValue }, cancellationToken)).Select(f => f.Key).ToList();
        foreach (var (name, property) in contentType.Properties)
        {
            // A null group is allowed; a named one must exist.
            if (property.Group is not null && !await _groups.ExistsAsync(property.Group, cancellationToken))
            {
                throw new InvalidPropertyGroupException($"The property '{name}' names the property group '{property.Group}', which does not exist.");
            }
            if (!formats.Contains(property.Format))
            {
                throw new InvalidContentTypeException($"The property '{name}' names the property format '{property.Format}', which does not exist.");
            }
            if (property.Pattern is not null)
            {
                try
                {
                    // The regex is built only to test the pattern; an invalid pattern throws
                    // ArgumentException, which becomes InvalidValidationSettingsException with the
                    // parse error as inner exception.
                    _ = new Regex(property.Pattern);
                }
                catch (ArgumentException e)
                {
                    throw new InvalidValidationSettingsException($"The pattern of the property '{name}' is not a valid regular expression.", e);
                }
            }
        }
    }
}
