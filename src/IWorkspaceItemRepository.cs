/*
 * Declares the per-workspace item operations (get, list, create, update and delete), each taking
 * the workspace key plus an operation-specific options record. The five overloads without options
 * are default interface members. Each forwards to its full counterpart with that options type's
 * shared Default instance, so implementers only need to write the five full methods.
 */
using Dalnonix.Cms.Preview1.Content.Models;

namespace Dalnonix.Cms.Preview1.Content;

public interface IWorkspaceItemRepository
{
    Task<IWorkspaceItem> GetAsync(string workspace, ContentReference reference, GetWorkspaceItemOptions options, CancellationToken cancellationToken = default);
    Task<IPagedEnumerable<IWorkspaceItem>> ListAsync(string workspace, ListWorkspaceItemOptions options, CancellationToken cancellationToken = default);
    Task<IWorkspaceItem> CreateAsync(string workspace, WorkspaceItem item, CreateWorkspaceItemOptions options, CancellationToken cancellationToken = default);
    Task<IWorkspaceItem> UpdateAsync(string workspace, WorkspaceItem item, UpdateWorkspaceItemOptions options, CancellationToken cancellationToken = default);
    Task<IWorkspaceItem> DeleteAsync(string workspace, ContentReference reference, DeleteWorkspaceItemOptions options, CancellationToken cancellationToken = default);
    /// <summary>
    /// As default interface members, these overloads are reachable only through an
    /// IWorkspaceItemRepository-typed reference, unless the implementing class declares its own.
    /// </summary>
    Task<IWorkspaceItem> GetAsync(string workspace, ContentReference reference, CancellationToken cancellationToken = default) =>
        GetAsync(workspace, reference, GetWorkspaceItemOptions.Default, cancellationToken);
    /// <summary>
    /// Passes ListWorkspaceItemOptions.Default, which is built with skip 0 and take 100.
    /// </summary>
    Task<IPagedEnumerable<IWorkspaceItem>> ListAsync(string workspace, CancellationToken cancellationToken = default) =>
        ListAsync(workspace, ListWorkspaceItemOptions.Default, cancellationToken);
    Task<IWorkspaceItem> CreateAsync(string workspace, WorkspaceItem item, CancellationToken cancellationToken = default) =>
        CreateAsync(workspace, item, CreateWorkspaceItemOptions.Default, cancellationToken);
    /// <summary>
    /// Passes UpdateWorkspaceItemOptions.Default, whose AllowCreate is false.
    /// </summary>
    Task<IWorkspaceItem> UpdateAsync(string workspace, WorkspaceItem item, CancellationToken cancellationToken = default) =>
        UpdateAsync(workspace, item, UpdateWorkspaceItemOptions.Default, cancellationToken);
    Task<IWorkspaceItem> DeleteAsync(string workspace, ContentReference reference, CancellationToken cancellationToken = default) =>
        DeleteAsync(workspace, reference, DeleteWorkspaceItemOptions.Default, cancellationToken);
}
