/*
 * Jobs 11 to 16: property formats, property groups and content types, through their interfaces on
 * the real repositories, with the checks that content types pass before they are stored.
 */
using Dalnonix.Cms.Preview1.Content.Models;
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Preview1.Content.Tests;

/// <summary>
/// Every test gets fresh, empty repositories, because xUnit builds a new instance of the class for
/// each test, so no keys carry over between tests.
/// </summary>
public class ContentTypeTests
{
    private readonly IPropertyFormatRepository _formats = new PropertyFormatRepository();
    private readonly IPropertyGroupRepository _groups = new PropertyGroupRepository();
    private readonly IContentTypeRepository _types;

    /// <summary>
    /// The content type repository gets the same group and format instances the tests use, so a
    /// group created through _groups is one that type checks can find.
    /// </summary>
    public ContentTypeTests() => _types = new ContentTypeRepository(_groups, _formats);

    /// <summary>
    /// Builds a page type with one property, title, whose format defaults to string, a built-in
    /// format; each call returns a new type with its own dictionary.
    /// </summary>
    private static ContentType Type(string key, string format = "string", string? group = null, string? pattern = null) => new()
    {
        Key = key,
        BaseType = ContentBaseType.Page,
        Properties = new Dictionary<string, PropertyDefinition> { ["title"] = new() { Format = format, Group = group, Pattern = pattern } },
    };

    [Fact]
    public async Task Defines_a_content_type_whose_group_and_format_exist()
    {
        // The group has to exist first, since a property naming an unknown group is refused with
        // InvalidPropertyGroupException.
        await _groups.CreateAsync(new PropertyGroup { Key = "main" });
        var type = Type("article", group: "main", pattern: "^[A-Z]");

        var created = await _types.CreateAsync(type);
        // The caller's dictionary is emptied after storing, and the asserts below still find title
        // in both the stored and the returned type.
        type.Properties.Clear();

        Assert.True(await _types.ExistsAsync("article"));
        Assert.Equal("main", (await _types.GetAsync("article")).Properties["title"].Group);
        Assert.Single(created.Properties);
    }

    [Fact]
    public async Task Each_check_throws_its_own_exception()
    {
        // Each call breaks one rule: an unknown base type, a group that does not exist, a format
        // outside the built-in ones, and a pattern that does not parse.
        await Assert.ThrowsAsync<InvalidContentBaseTypeException>(() => _types.CreateAsync(Type("a") with { BaseType = "widget" }));
        await Assert.ThrowsAsync<InvalidPropertyGroupException>(() => _types.CreateAsync(Type("a", group: "missing")));
        await Assert.ThrowsAsync<InvalidContentTypeException>(() => _types.CreateAsync(Type("a", format: "color")));
        // Update with AllowCreate runs the same checks; the unbalanced pattern "([" fails with
        // InvalidValidationSettingsException, carrying the parse error as an ArgumentException
        // inner exception.
        var e = await Assert.ThrowsAsync<InvalidValidationSettingsException>(() => _types.UpdateAsync(Type("a", pattern: "(["), new UpdateContentTypeOptions(AllowCreate: true)));
        Assert.IsAssignableFrom<ArgumentException>(e.InnerException);
        Assert.False(await _types.ExistsAsync("a"));
    }

    [Fact]
    public async Task Lists_by_source_and_container_type_then_pages()
    {
        // page may contain teaser and image, which is what the container filter below matches on.
        await _types.CreateAsync(Type("page") with { Source = "site", MayContainContentTypes = new[] { "teaser", "image" } });
        await _types.CreateAsync(Type("teaser") with { Source = "site" });
        await _types.CreateAsync(Type("image") with { Source = "media" });

        var bySource = await _types.ListAsync(new ListContentTypeOptions(new[] { "site" }));
        // teaser and image may go under page; Skip 1 leaves only image in the page, while
        // TotalCount still counts both matches, 2.
        var beneathPage = await _types.ListAsync(new ListContentTypeOptions(ForContainerType: "page") { Skip = 1 });
        var beneathUnknown = await _types.ListAsync(new ListContentTypeOptions(ForContainerType: "none"));

        Assert.Equal(new[] { "page", "teaser" }, bySource.Select(t => t.Key));
        Assert.Equal(2, beneathPage.TotalCount);
        Assert.Equal("image", Assert.Single(beneathPage).Key);
        Assert.Empty(beneathUnknown);
        Assert.Equal(3, (await _types.ListAsync()).TotalCount);
    }

    [Fact]
    public async Task Update_creates_only_when_allowed_and_refuses_data_loss_unless_ignored()
    {
        // Update without AllowCreate needs an existing type, and Create refuses one that already
        // exists.
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _types.UpdateAsync(Type("article")));
        await _types.UpdateAsync(Type("article"), new UpdateContentTypeOptions(AllowCreate: true));
        await Assert.ThrowsAsync<InvalidOperationException>(() => _types.CreateAsync(Type("article")));

        // Changing title from string to integer, or dropping it, would lose stored data, so both
        // updates are refused until IgnoreDataLossWarnings is set.
        await Assert.ThrowsAsync<InvalidContentTypeException>(() => _types.UpdateAsync(Type("article", format: "integer")));
        await Assert.ThrowsAsync<InvalidContentTypeException>(() => _types.UpdateAsync(Type("article") with { Properties = new Dictionary<string, PropertyDefinition>() }));
        await _types.UpdateAsync(Type("article", format: "integer"), new UpdateContentTypeOptions(IgnoreDataLossWarnings: true));

        Assert.Equal("integer", (await _types.GetAsync("article")).Properties["title"].Format);
    }

    [Fact]
    public async Task Delete_returns_the_type_and_then_it_is_gone()
    {
        await _types.CreateAsync(Type("article"));

        // Delete hands back the removed type; afterwards Get and a second Delete both throw
        // KeyNotFoundException.
        Assert.Equal("article", (await _types.DeleteAsync("article")).Key);
        Assert.False(await _types.ExistsAsync("article"));
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _types.GetAsync("article"));
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _types.DeleteAsync("article"));
    }

    [Fact]
    public async Task Property_groups_are_created_listed_by_source_updated_and_deleted()
    {
        await _groups.CreateAsync(new PropertyGroup { Key = "main", Source = "site" });
        // Update with AllowCreate adds seo; the next update replaces main and sets its
        // DisplayName.
        await _groups.UpdateAsync(new PropertyGroup { Key = "seo", Source = "plugin" }, new UpdatePropertyGroupOptions(AllowCreate: true));
        await _groups.UpdateAsync(new PropertyGroup { Key = "main", DisplayName = "Main", Source = "site" });

        Assert.Equal("Main", (await _groups.GetAsync("main")).DisplayName);
        Assert.Equal("seo", Assert.Single(await _groups.ListAsync(new ListPropertyGroupOptions(new[] { "plugin" }))).Key);
        Assert.Equal(2, (await _groups.ListAsync()).Count());
        Assert.Equal("seo", (await _groups.DeleteAsync("seo")).Key);
        Assert.False(await _groups.ExistsAsync("seo"));
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _groups.UpdateAsync(new PropertyGroup { Key = "seo" }));
    }

    [Fact]
    public async Task Property_formats_are_the_built_in_ones()
    {
        // Skip 1 and Take 2 over the five built-in formats give integer and float, and TotalCount
        // is the full count before paging.
        var formats = await _formats.ListAsync(new ListPropertyFormatOptions { Skip = 1, Take = 2 });

        Assert.Equal(new[] { "integer", "float" }, formats.Select(f => f.Key));
        Assert.Equal(5, formats.TotalCount);
        // AllowDeleted still finds a built-in format, and an unknown key such as color throws.
        Assert.Equal("dateTime", (await _formats.GetAsync("dateTime", new GetPropertyFormatOptions(AllowDeleted: true))).Key);
        await Assert.ThrowsAsync<KeyNotFoundException>(() => _formats.GetAsync("color"));
    }
}
