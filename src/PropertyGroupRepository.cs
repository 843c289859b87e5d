/*
 * Keeps property groups in memory. A listing takes every group, or those whose Source is one of the
 * requested sources.
 */
using Dalnonix.Cms.Preview1.Content.Models;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// In-memory <see cref="IPropertyGroupRepository"/>.
/// </summary>
public sealed class PropertyGroupRepository : IPropertyGroupRepository
{
    /// <summary>
    /// Groups live in one KeyedStore whose key is each group's Key.
    /// </summary>
    private readonly KeyedStore<PropertyGroup> _groups = new("property group", g => g.Key);

    public Task<IPropertyGroup> GetAsync(string key, GetPropertyGroupOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        return Task.FromResult<IPropertyGroup>(_groups.Get(key));
    }

    public Task<IPagedEnumerable<IPropertyGroup>> ListAsync(ListPropertyGroupOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        // No sources means every group; otherwise a group is kept only when its Source is in the
        // list, so a group with null Source drops out unless null is listed. Example: sources
        // ["a"] keep only groups from "a".
        var groups = _groups.Items.Where(g => !options.Sources.Any() || options.Sources.Contains(g.Source));
        // Paging is fixed at skip 0 and take int.MaxValue, so the page is always the whole
        // filtered set and TotalCount counts it.
        return Task.FromResult<IPagedEnumerable<IPropertyGroup>>(new PagedEnumerable<IPropertyGroup>(groups, new ListOptions(0, int.MaxValue)));
    }

    public Task<IPropertyGroup> CreateAsync(PropertyGroup group, CreatePropertyGroupOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        return Task.FromResult<IPropertyGroup>(_groups.Create(group));
    }

    public Task<IPropertyGroup> UpdateAsync(PropertyGroup group, UpdatePropertyGroupOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        // AllowCreate from the options is handed to the store with the group.
        return Task.FromResult<IPropertyGroup>(_groups.Update(group, options.AllowCreate));
    }

    public Task<IPropertyGroup> DeleteAsync(string key, DeletePropertyGroupOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        return Task.FromResult<IPropertyGroup>(_groups.Delete(key));
    }

    /// <summary>
    /// Unlike the other members it takes no options.
    /// </summary>
    public Task<bool> ExistsAsync(string key, CancellationToken cancellationToken = default)
        => Task.FromResult(_groups.Contains(key));
}
