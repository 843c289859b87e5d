using System.ComponentModel;

namespace Dalnonix.Cms.Preview1.Content;
/// <summary>
/// Represents workspaces repository.
/// </summary>
public interface IWorkspaceRepository
{
    /// <summary>
    /// Gets workspace for the specified key.
    /// </summary>
    /// <param name="key">Unique workspace identifier.</param>
    /// <param name="options">Workspace retrieving options.</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Awaitable task containing the <see cref="Models.IWorkspace" />.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Task<Models.IWorkspace> GetAsync(string key, GetWorkspaceOptions options, CancellationToken cancellationToken = default);
    /// <summary>
    /// Gets available workspaces.
    /// </summary>
    /// <param name="options">Options to retrieve a paged list of workspaces</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Awaitable task containing <see cref="IPagedEnumerable{Models.IWorkspace}" /></returns>
    public Task<IPagedEnumerable<Models.IWorkspace>> ListAsync(ListWorkspaceOptions options, CancellationToken cancellationToken = default);
    /// <summary>
    /// Create a workspace for the specified key.
    /// </summary>
    /// <param name="workspace">Workspace to create.</param>
    /// <param name="options">Options that specify how to handle the workspace creation.</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Awaitable task containing the <see cref="Models.IWorkspace" />.</returns>
    public Task<Models.IWorkspace> CreateAsync(Models.Workspace workspace, CreateWorkspaceOptions options, CancellationToken cancellationToken = default);
    /// <summary>
    /// Update the specified workspace.
    /// </summary>
    /// <param name="workspace">Workspace to update.</param>
    /// <param name="options">Options that specify update principals.</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Awaitable task containing the <see cref="Models.IWorkspace" />.</returns>
    public Task<Models.IWorkspace> UpdateAsync(Models.Workspace workspace, UpdateWorkspaceOptions options, CancellationToken cancellationToken = default);
    /// <summary>
    /// Delete the specified workspace. When a workspace is deleted, it is not completely removed from the database and
    /// may remember the reference incrementator
    /// </summary>
    /// <param name="key">Workspace to delete.</param>
    /// <param name="options">Options that specify how to handle workspace deletion.</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Awaitable task containing the <see cref="Models.IWorkspace" />.</returns>
    public Task<Models.IWorkspace> DeleteAsync(string key, DeleteWorkspaceOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets workspace for the specified key if it exists.
    /// </summary>
    /// <param name="key">Unique workspace identifier.</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Awaitable task containing the <see cref="Models.IWorkspace" />.</returns>
    public Task<Models.IWorkspace> GetAsync(string key, CancellationToken cancellationToken = default) => GetAsync(key, GetWorkspaceOptions.Default, cancellationToken);
    /// <summary>
    /// Gets paginated workspaces.
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns>Awaitable task containing <see cref="IPagedEnumerable{Models.IWorkspace}" /></returns>
    public Task<IPagedEnumerable<Models.IWorkspace>> ListAsync(CancellationToken cancellationToken = default) => ListAsync(ListWorkspaceOptions.Default, cancellationToken);
    /// <summary>
    /// Create a workspace with the specified key.
    /// </summary>
    /// <param name="workspace">Workspace to create.</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Awaitable task containing the <see cref="Models.IWorkspace" />.</returns>
    public Task<Models.IWorkspace> CreateAsync(Models.Workspace workspace, CancellationToken cancellationToken = default) => CreateAsync(workspace, CreateWorkspaceOptions.Default, cancellationToken);
    /// <summary>
    /// Update the specified workspace.
    /// </summary>
    /// <param name="workspace">Workspace to update.</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Awaitable task containing the <see cref="Models.IWorkspace" />.</returns>
    public Task<Models.IWorkspace> UpdateAsync(Models.Workspace workspace, CancellationToken cancellationToken = default) => UpdateAsync(workspace, UpdateWorkspaceOptions.Default, cancellationToken);
    /// <summary>
    /// Delete the specified workspace. When a workspace is deleted, it is not completely removed from the database and
    /// may remember the reference incrementator
    /// </summary>
    /// <param name="key">Workspace key to delete.</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Awaitable task containing the <see cref="Models.IWorkspace" />.</returns>
    public Task<Models.IWorkspace> DeleteAsync(string key, CancellationToken cancellationToken = default) => DeleteAsync(key, DeleteWorkspaceOptions.Default, cancellationToken);
}
