/*
 * Jobs 1 to 10: content through IContentRepository on the real content type repository, then the
 * checks that content passes against its content type.
 */
using System.ComponentModel.DataAnnotations;
using Dalnonix.Cms.Preview1.Content.Models;
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Preview1.Content.Tests;

/// <summary>
/// xUnit builds a new instance for each test, so each test starts from empty repositories holding
/// only the article type.
/// </summary>
public class ContentRepositoryTests
{
    /// <summary>
    /// A real content type repository over fresh group and built-in format repositories, so content
    /// is checked against the string and integer formats.
    /// </summary>
    private readonly IContentTypeRepository _types = new ContentTypeRepository(new PropertyGroupRepository(), new PropertyFormatRepository());
    private readonly IContentRepository _content;

    public ContentRepositoryTests()
    {
        _content = new ContentRepository(_types);
        // Wait blocks because a constructor cannot await; the type makes title a string that must
        // start with an uppercase ASCII letter and count an integer.
        _types.CreateAsync(new ContentType
        {
            Key = "article",
            BaseType = ContentBaseType.Page,
            Properties = new Dictionary<string, PropertyDefinition>
            {
                ["title"] = new() { Format = "string", Pattern = "^[A-Z]" },
                ["count"] = new() { Format = "integer" },
            },
        }).Wait();
    }

    /// <summary>
    /// The default empty key lets CreateAsync pick a new one; only title is set, so count is
    /// optional.
    /// </summary>
    private static ContentItem Article(string? title = "Hello", string locale = "en", string key = "") => new()
    {
        Key = key,
        ContentType = "article",
        Locale = locale,
        DisplayName = "Article",
        Properties = new Dictionary<string, string?> { ["title"] = title },
    };

    private async Task<string> CreateAsync(ContentItem? item = null) => (await _content.CreateAsync(item ?? Article())).Key;

    [Fact]
    public async Task Create_stores_version_one_under_a_new_key()
    {
        var item = Article();
        var created = await _content.CreateAsync(item);
        // Changing the caller's dictionary after creation leaves the stored title at Hello, as the
        // assertions below show.
        item.Properties["title"] = "Changed";

        // The key is a 32-digit GUID in N format and the first version is 1; creating again under
        // that key throws InvalidOperationException.
        Assert.True(Guid.TryParseExact(created.Key, "N", out _));
        Assert.Equal("1", created.Version);
        Assert.Equal("Hello", (await _content.GetAsync(created.Key, "en"))!.Properties["title"]);
        await Assert.ThrowsAsync<InvalidOperationException>(() => _content.CreateAsync(Article(key: created.Key)));
    }

    [Fact]
    public async Task Create_checks_type_properties_formats_and_patterns_unless_skipped()
    {
        // Four failures: unknown type news, undeclared property body, 1.5 for an integer, and a
        // title starting in lower case against ^[A-Z].
        await Assert.ThrowsAsync<InvalidContentTypeException>(() => _content.CreateAsync(Article() with { ContentType = "news" }));
        await Assert.ThrowsAsync<InvalidPropertyFormatException>(() => _content.CreateAsync(Article() with { Properties = new Dictionary<string, string?> { ["body"] = "x" } }));
        await Assert.ThrowsAsync<InvalidPropertyFormatException>(() => _content.CreateAsync(Article() with { Properties = new Dictionary<string, string?> { ["count"] = "1.5" } }));
        await Assert.ThrowsAsync<InvalidPropertyFormatException>(() => _content.CreateAsync(Article("lower case")));

        // SkipValidation lets the lower-case title through but still refuses an unknown content
        // type.
        var skipped = await _content.CreateAsync(Article("lower case"), new CreateContentOptions { SkipValidation = true });
        await Assert.ThrowsAsync<InvalidContentTypeException>(() => _content.CreateAsync(Article() with { ContentType = "news" }, new CreateContentOptions { SkipValidation = true }));

        Assert.Equal("lower case", skipped.Properties["title"]);
    }

    [Fact]
    public async Task A_new_version_or_locale_gets_the_next_number()
    {
        var key = await CreateAsync();

        // An empty ContentType is filled with the key's article type, and the Swedish version is
        // numbered 2, so numbers run across the locales of a key.
        var swedish = await _content.CreateVersionAsync(Article("Hej", "sv", key) with { ContentType = "" });
        // An unknown key throws KeyNotFoundException and a lower-case title still fails the
        // pattern.
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _content.CreateVersionAsync(Article(key: Guid.NewGuid().ToString("N"))));
        await Assert.ThrowsAsync<InvalidPropertyFormatException>(() => _content.CreateVersionAsync(Article("hej", "sv", key)));

        Assert.Equal(("2", "sv", "article"), (swedish.Version, swedish.Locale, swedish.ContentType));
        Assert.Equal("1", (await _content.GetAsync(key, "en"))!.Version);
    }

    [Fact]
    public async Task Reads_by_key_locale_and_version()
    {
        var key = await CreateAsync();
        await _content.CreateVersionAsync(Article("Second", key: key));

        // With neither locale nor version and nothing published, the newest version 2 is returned;
        // Version 1 reads the first title.
        Assert.Equal("2", (await _content.GetAsync(new ContentReference(key)))!.Version);
        Assert.Equal("Hello", (await _content.GetAsync(new ContentReference(key, "en") { Version = "1" }))!.Properties["title"]);
        // Missing locales and keys give null or false rather than exceptions.
        Assert.Null(await _content.GetAsync(key, "sv"));
        Assert.True(await _content.ExistsAsync(key));
        Assert.False(await _content.ExistsAsync(key, "sv"));
        Assert.Equal("article", (await _content.GetMetadataAsync(key))!.ContentType);
        Assert.Null(await _content.GetMetadataAsync("missing"));
    }

    [Fact]
    public async Task Updates_the_named_version()
    {
        var key = await CreateAsync();

        // Version 1 is changed in place rather than getting a new number, and the new title must
        // still match the pattern.
        var updated = await _content.UpdateVersionAsync(Article("Changed", key: key) with { Version = "1", DisplayName = "New" });
        await Assert.ThrowsAsync<InvalidPropertyFormatException>(() => _content.UpdateVersionAsync(Article("changed", key: key) with { Version = "1" }));

        Assert.Equal(("New", "Changed"), (updated!.DisplayName, (await _content.GetAsync(key, "en"))!.Properties["title"]));
        // An unknown version number returns null.
        Assert.Null(await _content.UpdateVersionAsync(Article(key: key) with { Version = "9" }));
    }

    [Fact]
    public async Task Moves_content_by_its_metadata()
    {
        var container = await CreateAsync();
        var key = await CreateAsync();

        // Metadata moves the item under another container and owner, seen on the content itself;
        // an unknown key returns null.
        var moved = await _content.UpdateMetadataAsync(new ContentMetadata { Key = key, Container = container, Owner = container });

        Assert.Equal((container, container), (moved!.Container, (await _content.GetAsync(key, "en"))!.Owner));
        Assert.Null(await _content.UpdateMetadataAsync(new ContentMetadata { Key = "missing" }));
    }

    [Fact]
    public async Task Publishing_makes_the_published_version_current_and_the_old_one_previous()
    {
        var key = await CreateAsync();
        await _content.PublishAsync(new ContentReference(key));
        await _content.CreateVersionAsync(Article("Second", key: key));
        await _content.CreateVersionAsync(Article("Third", key: key));

        // With version 1 published and drafts 2 and 3 after it, the published version stays
        // current.
        Assert.Equal("1", (await _content.GetAsync(new ContentReference(key)))!.Version);
        // A publish time one second past returns Scheduled, yet reading afterwards shows version 2
        // Published and version 1 Previous.
        var scheduled = await _content.PublishAsync(new ContentReference(key) { Version = "2" }, DateTimeOffset.UtcNow.AddSeconds(-1));
        // Without a version this publishes the newest, version 3, for tomorrow, so it stays
        // Scheduled until UpdateVersionStatusAsync sets it back to Draft.
        var later = await _content.PublishAsync(new ContentReference(key), DateTimeOffset.UtcNow.AddDays(1));

        Assert.Equal(VersionStatus.Scheduled, scheduled.Status);
        Assert.Equal(("2", VersionStatus.Published), ((await _content.GetAsync(new ContentReference(key)))!.Version, (await _content.GetAsync(new ContentReference(key)))!.Status));
        Assert.Equal(VersionStatus.Previous, (await _content.GetAsync(new ContentReference(key) { Version = "1" }))!.Status);
        Assert.Equal(VersionStatus.Scheduled, (await _content.GetAsync(new ContentReference(key) { Version = "3" }))!.Status);
        Assert.Equal(VersionStatus.Draft, (await _content.UpdateVersionStatusAsync(new ContentReference(key) { Version = "3" }, VersionStatus.Draft)).Status);
        // Publishing a locale the key does not have throws KeyNotFoundException.
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _content.PublishAsync(new ContentReference(key, "sv")));
    }

    [Fact]
    public async Task Deletes_softly_permanently_by_locale_and_by_version_and_undeletes()
    {
        var key = await CreateAsync();
        await _content.CreateVersionAsync(Article("Second", key: key));
        await _content.CreateVersionAsync(Article("Hej", "sv", key));

        // Versions are 1 and 2 in en and 3 in sv; deleting version 1 and locale sv returns the
        // removed version, and a second sv delete returns null.
        Assert.Equal("1", (await _content.DeleteVersionAsync(key, "1"))!.Version);
        Assert.Equal("3", (await _content.DeleteLocaleAsync(key, "sv"))!.Version);
        Assert.Null(await _content.DeleteLocaleAsync(key, "sv"));
        // The default delete is soft: GetAsync returns null, a second soft delete and a second
        // undelete return null, and undelete brings back version 2.
        Assert.NotNull(await _content.DeleteAsync(key));
        Assert.Null(await _content.GetAsync(key, "en"));
        Assert.Null(await _content.DeleteAsync(key, permanent: false));
        Assert.NotNull((await _content.UndeleteAsync(key))!.Key);
        Assert.Null(await _content.UndeleteAsync(key));
        Assert.Equal("2", (await _content.GetAsync(key, "en"))!.Version);

        await _content.DeleteAsync(key);
        // A permanent delete also works on soft-deleted content and leaves no metadata even with
        // AllowDeleted.
        Assert.Equal(key, (await _content.DeleteAsync(key, permanent: true))!.Key);
        Assert.Null(await _content.GetMetadataAsync(key, new GetContentMetadataOptions { AllowDeleted = true }));

        var single = await CreateAsync();
        // Deleting the only version removes the item itself.
        await _content.DeleteVersionAsync(single, "1");
        Assert.Null(await _content.GetMetadataAsync(single, new GetContentMetadataOptions { AllowDeleted = true }));
    }

    [Fact]
    public async Task Copies_all_versions_to_a_new_key()
    {
        var container = await CreateAsync();
        var key = await CreateAsync();
        await _content.PublishAsync(new ContentReference(key));
        await _content.CreateVersionAsync(Article("Second", key: key));

        // Copies get a new key; without KeepPublishedStatus every copied version is a Draft, so
        // both versions of the copy read Draft.
        var copy = await _content.CopyAsync(key, new CopyContentOptions { Container = container });
        var kept = await _content.CopyAsync(key, new CopyContentOptions { KeepPublishedStatus = true });
        await _content.DeleteAsync(key);

        Assert.Equal(container, copy.Container);
        Assert.Equal(new[] { VersionStatus.Draft, VersionStatus.Draft }, (await _content.ListVersionsAsync(copy.Key, new ListContentOptions(null, null))).Select(v => v.Status));
        Assert.Equal(VersionStatus.Published, (await _content.GetAsync(kept.Key, "en"))!.Status);
        // Once the source is soft-deleted, copying needs AllowDeleted, and an owner that is not a
        // key fails validation.
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _content.CopyAsync(key));
        Assert.NotEqual(key, (await _content.CopyAsync(key, new CopyContentOptions { AllowDeleted = true })).Key);
        await Assert.ThrowsAsync<ValidationException>(() => _content.CopyAsync(copy.Key, new CopyContentOptions { Owner = "not a key" }));
    }

    [Fact]
    public async Task Lists_the_path_the_children_and_the_assets()
    {
        var root = await CreateAsync();
        var child = await CreateAsync(Article() with { Container = root });
        var deleted = await CreateAsync(Article() with { Container = root });
        var asset = await CreateAsync(Article() with { Container = child, Owner = child });
        // One of root's two children is soft-deleted, to test the deleted filters below.
        await _content.DeleteAsync(deleted);

        // The path runs from the root down to the requested item.
        Assert.Equal(new[] { root, child, asset }, (await _content.GetPathAsync(asset)).Select(m => m.Key));
        Assert.Equal(new[] { child }, (await _content.ListItemsAsync(root)).Select(m => m.Key));
        Assert.Equal(new[] { deleted }, (await _content.ListItemsAsync(root, new ListItemsOptions { Deleted = true })).Select(m => m.Key));
        // Both flags together list deleted and non-deleted children; a content type filter of news
        // matches none; assets are listed by owner.
        Assert.Equal(2, (await _content.ListItemsAsync(root, new ListItemsOptions { Deleted = true, NonDeleted = true })).Count());
        Assert.Empty(await _content.ListItemsAsync(root, new ListItemsOptions(new[] { "news" })));
        Assert.Equal(new[] { asset }, (await _content.ListAssetsAsync(child)).Select(m => m.Key));
        // An unknown key throws KeyNotFoundException here, unlike GetMetadataAsync.
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _content.GetPathAsync("missing"));
    }

    [Fact]
    public async Task Lists_versions_by_locale_and_status()
    {
        var key = await CreateAsync();
        await _content.PublishAsync(new ContentReference(key));
        await _content.CreateVersionAsync(Article("Hej", "sv", key));
        var deleted = await CreateAsync();
        await _content.PublishAsync(new ContentReference(deleted));
        await _content.DeleteAsync(deleted);

        // Without a locale only version 1 is listed, with sv only version 2; across all content
        // TotalCount is 2, as the deleted item's version is left out.
        Assert.Equal(new[] { "1" }, (await _content.ListVersionsAsync(key)).Select(v => v.Version));
        Assert.Equal(new[] { "2" }, (await _content.ListVersionsAsync(key, "sv")).Select(v => v.Version));
        Assert.Equal(2, (await _content.ListVersionsAsync(new ListContentOptions(null, null))).TotalCount);
        // A Draft status filter leaves only the Swedish version, as version 1 is published.
        Assert.Single(await _content.ListVersionsAsync(new ListContentOptions(null, new[] { VersionStatus.Draft })));
    }
}
