/*
 * The record form of IWorkspaceItem.
 */
namespace Dalnonix.Cms.Preview1.Content.Models;

/// <summary>
/// An item of a workspace.
/// </summary>
public record WorkspaceItem(ContentReference Reference) : IWorkspaceItem;
