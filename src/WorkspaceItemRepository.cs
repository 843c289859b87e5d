/*
 * Keeps the items of each workspace in memory. An item is known by the key and locale of its
 * reference, so an update can point it at another version. Every call needs a workspace that
 * exists.
 */
using Dalnonix.Cms.Preview1.Content.Models;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// In-memory <see cref="IWorkspaceItemRepository"/> for the workspaces of an <see cref="IWorkspaceRepository"/>.
/// </summary>
public sealed class WorkspaceItemRepository : IWorkspaceItemRepository
{
    private readonly IWorkspaceRepository _workspaces;
    private readonly Dictionary<string, KeyedStore<WorkspaceItem>> _items = new();

    public WorkspaceItemRepository(IWorkspaceRepository workspaces)
    {
        ArgumentNullException.ThrowIfNull(workspaces);
        _workspaces = workspaces;
    }

    public async Task<IWorkspaceItem> GetAsync(string workspace, ContentReference reference, GetWorkspaceItemOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(reference);
        ArgumentNullException.ThrowIfNull(options);
        return (await ItemsAsync(workspace, cancellationToken)).Get(ItemKey(reference));
    }

    public async Task<IPagedEnumerable<IWorkspaceItem>> ListAsync(string workspace, ListWorkspaceItemOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        return new PagedEnumerable<IWorkspaceItem>((await ItemsAsync(workspace, cancellationToken)).Items, options);
    }

    public async Task<IWorkspaceItem> CreateAsync(string workspace, WorkspaceItem item, CreateWorkspaceItemOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        return (await ItemsAsync(workspace, cancellationToken)).Create(item);
    }

    public async Task<IWorkspaceItem> UpdateAsync(string workspace, WorkspaceItem item, UpdateWorkspaceItemOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        return (await ItemsAsync(workspace, cancellationToken)).Update(item, options.AllowCreate);
    }

    public async Task<IWorkspaceItem> DeleteAsync(string workspace, ContentReference reference, DeleteWorkspaceItemOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(reference);
        ArgumentNullException.ThrowIfNull(options);
        return (await ItemsAsync(workspace, cancellationToken)).Delete(ItemKey(reference));
    }

    /// <summary>
    /// The items of the workspace; GetAsync throws KeyNotFoundException when it does not exist.
    /// </summary>
    private async Task<KeyedStore<WorkspaceItem>> ItemsAsync(string workspace, CancellationToken cancellationToken)
    {
        var key = (await _workspaces.GetAsync(workspace, cancellationToken)).Key;
        if (!_items.TryGetValue(key, out var items))
        {
            _items[key] = items = new KeyedStore<WorkspaceItem>("workspace item", i => ItemKey(i.Reference));
        }
        return items;
    }

    private static string ItemKey(ContentReference reference) => $"{reference.Key}/{reference.Locale}";
}
