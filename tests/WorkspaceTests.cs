/*
 * Jobs 17 and 18: workspaces and their items, through the interfaces on the real repositories.
 */
using Dalnonix.Cms.Preview1.Content.Models;

namespace Dalnonix.Cms.Preview1.Content.Tests;

public class WorkspaceTests
{
    private readonly IWorkspaceRepository _workspaces = new WorkspaceRepository();
    private readonly IWorkspaceItemRepository _items;

    /// <summary>
    /// The item repository is built on the same workspace repository, which is where it checks that
    /// a workspace exists.
    /// </summary>
    public WorkspaceTests() => _items = new WorkspaceItemRepository(_workspaces);

    [Fact]
    public async Task Workspaces_are_created_listed_updated_and_deleted()
    {
        await _workspaces.CreateAsync(new Workspace { Key = "spring", DisplayName = "Spring" });
        // Update with AllowCreate adds autumn; updating spring afterwards does not move it, so the
        // list keeps creation order, spring then autumn.
        await _workspaces.UpdateAsync(new Workspace { Key = "autumn" }, new UpdateWorkspaceOptions(AllowCreate: true));
        await _workspaces.UpdateAsync(new Workspace { Key = "spring", DisplayName = "Spring sale" });

        Assert.Equal("Spring sale", (await _workspaces.GetAsync("spring")).DisplayName);
        Assert.Equal(new[] { "spring", "autumn" }, (await _workspaces.ListAsync()).Select(w => w.Key));
        Assert.Equal("autumn", (await _workspaces.DeleteAsync("autumn")).Key);
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _workspaces.GetAsync("autumn"));
        // Creating a key that already exists throws InvalidOperationException.
        await Assert.ThrowsAsync<InvalidOperationException>(() => _workspaces.CreateAsync(new Workspace { Key = "spring" }));
    }

    [Fact]
    public async Task Items_are_known_by_key_and_locale_so_an_update_points_at_another_version()
    {
        await _workspaces.CreateAsync(new Workspace { Key = "spring" });
        await _items.CreateAsync("spring", new WorkspaceItem(new ContentReference("a", "en") { Version = "1" }));
        // Same key, other locale: a second item, not a replacement of the first.
        await _items.CreateAsync("spring", new WorkspaceItem(new ContentReference("a", "sv") { Version = "2" }));

        // The en item is matched by key and locale, so this update replaces its version 1 with
        // version 3 instead of adding a third item.
        await _items.UpdateAsync("spring", new WorkspaceItem(new ContentReference("a", "en") { Version = "3" }));

        // Get is given no version and still finds the en item.
        Assert.Equal("3", (await _items.GetAsync("spring", new ContentReference("a", "en"))).Reference.Version);
        Assert.Equal(2, (await _items.ListAsync("spring")).TotalCount);
        Assert.Equal("2", (await _items.DeleteAsync("spring", new ContentReference("a", "sv"))).Reference.Version);
        Assert.Single(await _items.ListAsync("spring"));
    }

    [Fact]
    public async Task Items_need_their_workspace_and_a_missing_item_is_updated_only_with_AllowCreate()
    {
        var item = new WorkspaceItem(new ContentReference("a", "en"));
        // Creating an item needs its workspace; before spring exists this throws
        // KeyNotFoundException.
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _items.CreateAsync("spring", item));
        await _workspaces.CreateAsync(new Workspace { Key = "spring" });

        // Without AllowCreate a missing item cannot be updated; with it the update adds the item.
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _items.UpdateAsync("spring", item));
        await _items.UpdateAsync("spring", item, new UpdateWorkspaceItemOptions(AllowCreate: true));

        Assert.Equal(item.Reference, (await _items.GetAsync("spring", item.Reference)).Reference);
    }
}
