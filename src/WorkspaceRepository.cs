/*
 * Keeps workspaces in memory, in the order they were created.
 */
using Dalnonix.Cms.Preview1.Content.Models;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// In-memory <see cref="IWorkspaceRepository"/>.
/// </summary>
public sealed class WorkspaceRepository : IWorkspaceRepository
{
    /// <summary>
    /// Workspaces live in one KeyedStore keyed by each workspace's Key.
    /// </summary>
    private readonly KeyedStore<Workspace> _workspaces = new("workspace", w => w.Key);

    public Task<IWorkspace> GetAsync(string key, GetWorkspaceOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        // Lookup by key is left to the store; WorkspaceItemRepository relies on this repository's
        // GetAsync to check that a workspace exists before touching its items.
        return Task.FromResult<IWorkspace>(_workspaces.Get(key));
    }

    public Task<IPagedEnumerable<IWorkspace>> ListAsync(ListWorkspaceOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        // Unlike PropertyGroupRepository, the options' Skip and Take cut the page. Example: five
        // workspaces with Skip 2 and Take 2 give the third and fourth, with TotalCount 5.
        return Task.FromResult<IPagedEnumerable<IWorkspace>>(new PagedEnumerable<IWorkspace>(_workspaces.Items, options));
    }

    public Task<IWorkspace> CreateAsync(Workspace workspace, CreateWorkspaceOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        return Task.FromResult<IWorkspace>(_workspaces.Create(workspace));
    }

    public Task<IWorkspace> UpdateAsync(Workspace workspace, UpdateWorkspaceOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        // AllowCreate from the options goes to the store together with the workspace.
        return Task.FromResult<IWorkspace>(_workspaces.Update(workspace, options.AllowCreate));
    }

    public Task<IWorkspace> DeleteAsync(string key, DeleteWorkspaceOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        return Task.FromResult<IWorkspace>(_workspaces.Delete(key));
    }
}
