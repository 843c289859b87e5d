/*
 * Jobs 19 to 23: export and import through IPackageHandler on the real repositories, joined as a
 * back end joins them.
 */
using System.Text;
using Dalnonix.Cms.Preview1.Content.Models;
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Preview1.Content.Tests;

public class PackageHandlerTests
{
    /// <summary>
    /// Wires the repositories in dependency order: types check against groups and formats, content
    /// checks against types, and the package handler reads and writes all four.
    /// </summary>
    private sealed class Backend
    {
        public readonly IPropertyGroupRepository Groups = new PropertyGroupRepository();
        public readonly IContentTypeRepository Types;
        public readonly IContentRepository Content;
        public readonly IPackageHandler Packages;

        public Backend()
        {
            IPropertyFormatRepository formats = new PropertyFormatRepository();
            Types = new ContentTypeRepository(Groups, formats);
            Content = new ContentRepository(Types);
            Packages = new PackageHandler(Groups, Types, formats, Content);
        }
    }

    private readonly Backend _source = new();

    /// <summary>
    /// A getter, so every use yields a new instance; its title property names group main, which
    /// must exist before this type is created.
    /// </summary>
    private static ContentType Article => new()
    {
        Key = "article",
        BaseType = ContentBaseType.Page,
        Properties = new Dictionary<string, PropertyDefinition> { ["title"] = new() { Format = "string", Group = "main" } },
    };

    /// <summary>
    /// Creates group, type and item in that order, since each is checked against the one before;
    /// the item is published as version 1, then given a newer draft, and its key is returned.
    /// </summary>
    private async Task<string> FillAsync(Backend backend)
    {
        await backend.Groups.CreateAsync(new PropertyGroup { Key = "main" });
        await backend.Types.CreateAsync(Article);
        var item = await backend.Content.CreateAsync(new ContentItem { ContentType = "article", Locale = "en", DisplayName = "Hello", Properties = { ["title"] = "Hi" } });
        await backend.Content.PublishAsync(new ContentReference(item.Key));
        await backend.Content.CreateVersionAsync(new ContentItem { Key = item.Key, Locale = "en", DisplayName = "Draft" });
        return item.Key;
    }

    [Fact]
    public async Task Exports_the_current_versions_and_read_only_formats_only_when_asked()
    {
        var key = await FillAsync(_source);

        var manifest = await _source.Packages.ExportManifestAsync();
        var withFormats = await _source.Packages.ExportManifestAsync(new ExportPackageOptions(IncludeReadOnly: true));
        using var plain = new MemoryStream();
        using var formatted = new MemoryStream();
        await _source.Packages.ExportAsync(plain, PackageType.Json);
        await _source.Packages.ExportAsync(formatted, PackageType.Json, ExportPackageOptions.Default with { FormatOutput = true });

        Assert.Equal("main", Assert.Single(manifest.PropertyGroups).Key);
        Assert.Equal("article", Assert.Single(manifest.ContentTypes).Key);
        // The manifest holds the item once, as the published version 1 named Hello, not the later
        // Draft version.
        Assert.Equal(("Hello", "1"), (Assert.Single(manifest.ContentItems).DisplayName, manifest.ContentItems.Single().Version));
        // Built-in formats are left out unless IncludeReadOnly is set, which adds all five.
        Assert.Empty(manifest.PropertyFormats);
        Assert.Equal(5, withFormats.PropertyFormats.Count());
        // Plain output has no line breaks; FormatOutput indents it, writing a space after each
        // colon.
        Assert.DoesNotContain("\n", Encoding.UTF8.GetString(plain.ToArray()));
        Assert.Contains($"\"key\": \"{key}\"", Encoding.UTF8.GetString(formatted.ToArray()));
        // Exporting to the legacy data package type is not supported.
        await Assert.ThrowsAsync<NotSupportedException>(() => _source.Packages.ExportAsync(new MemoryStream(), PackageType.EpiserverData));
    }

    [Fact]
    public async Task An_exported_package_imports_into_a_fresh_back_end_unchanged()
    {
        var key = await FillAsync(_source);
        using var package = new MemoryStream();
        // The stream is rewound after this export so the import reads the package from its start.
        await _source.Packages.ExportAsync(package, PackageType.Json);
        package.Position = 0;
        var target = new Backend();

        var result = await target.Packages.ImportAsync(package, PackageType.Json);

        Assert.True(result.Success);
        // Three outcomes, as many as the group, type and item in the default export.
        Assert.Equal(3, result.Outcomes.Count);
        Assert.Equal("main", (await target.Types.GetAsync("article")).Properties["title"].Group);
        var item = await target.Content.GetAsync(key, "en");
        Assert.Equal(("Hello", "Hi", VersionStatus.Published), (item!.DisplayName, item.Properties["title"], item.Status));
        // A trailing string argument that is not a GUID is refused with InvalidModelException, for
        // both the JSON and the legacy XML import.
        await Assert.ThrowsAsync<InvalidModelException>(() => target.Packages.ImportAsync(new MemoryStream(), PackageType.Json, "not-a-guid"));
        await Assert.ThrowsAsync<InvalidModelException>(() => target.Packages.ImportEpiserverDataAsync(new MemoryStream(), "not-a-guid"));
    }

    [Fact]
    public async Task Import_reports_outcomes_warnings_and_errors_and_applies_its_options()
    {
        var existing = await FillAsync(_source);
        // Format N gives 32 hex digits with no hyphens, used here for the container and the new
        // item key.
        var container = Guid.NewGuid().ToString("N");
        var added = Guid.NewGuid().ToString("N");
        // The first type would empty the stored article and is refused as data loss, the second
        // has an unknown base type; the format entry repeats a built-in one, the first item
        // already exists, and added is given twice.
        var manifest = new Manifest
        {
            PropertyFormats = new[] { new PropertyFormat { Key = "string" } },
            ContentTypes = new[] { Article with { Properties = new Dictionary<string, PropertyDefinition>() }, Article with { Key = "bad", BaseType = "widget" } },
            ContentItems = new[]
            {
                new ContentItem { Key = existing, Locale = "en", DisplayName = "Again" },
                new ContentItem { Key = added, ContentType = "article", Locale = "en", DisplayName = "New" },
                new ContentItem { Key = added, Locale = "en", DisplayName = "Newer" },
            },
        };

        // Locale sv replaces each item's own locale, and Container is stored in the new item's
        // metadata.
        var faulted = await _source.Packages.ImportManifestAsync(manifest, new ImportPackageOptions { Container = container, Locale = "sv" });
        // With content types dropped, OverwriteExistingContentItems makes the existing item take a
        // new version, Again, where the first import only warned.
        var overwritten = await _source.Packages.ImportManifestAsync(manifest with { ContentTypes = Array.Empty<ContentType>() },
            ImportPackageOptions.Default with { OverwriteExistingContentItems = true });

        // Errors make Success false, yet the other entries are still applied: the format and the
        // existing item give warnings, and added gets two outcomes, the second leaving Newer as
        // its sv version.
        Assert.False(faulted.Success);
        Assert.Equal(new[] { "article", "bad" }, faulted.Errors.Select(e => e.Identifier));
        Assert.Equal(new[] { "string", existing }, faulted.Warnings.Select(w => w.Identifier));
        Assert.Equal(new[] { added, added }, faulted.Outcomes.Select(o => o.Identifier));
        Assert.Equal("Newer", (await _source.Content.GetAsync(added, "sv"))!.DisplayName);
        Assert.Equal(container, (await _source.Content.GetMetadataAsync(added))!.Container);
        Assert.True(overwritten.Success);
        Assert.Equal("Again", (await _source.Content.ListVersionsAsync(existing, "en")).Last().DisplayName);
        // An unknown locale in the options is thrown as a ValidationException, not reported in the
        // result.
        await Assert.ThrowsAsync<System.ComponentModel.DataAnnotations.ValidationException>(() => _source.Packages.ImportManifestAsync(manifest, new ImportPackageOptions { Locale = "no-such-locale" }));
    }

    [Fact]
    public async Task Legacy_data_imports_through_the_stand_in_reader()
    {
        var key = Guid.NewGuid().ToString("N");
        // A contentType element whose property children name their formats, then a content element
        // whose property children carry the values.
        var xml = $"""
            <package>
              <contentType key="news" baseType="page"><property name="body" format="string"/></contentType>
              <content key="{key}" contentType="news" locale="en" displayName="News"><property name="body">Text</property></content>
            </package>
            """;

        var result = await _source.Packages.ImportEpiserverDataAsync(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

        Assert.True(result.Success);
        Assert.Equal("Text", (await _source.Content.GetAsync(key, "en"))!.Properties["body"]);
    }

    [Fact]
    public async Task A_canceled_import_stops_and_says_so()
    {
        var manifest = new Manifest { PropertyGroups = new[] { new PropertyGroup { Key = "main" } } };

        // A token that is already canceled ends the import with one error and nothing applied, so
        // the group is not created.
        var result = await _source.Packages.ImportManifestAsync(manifest, new CancellationToken(canceled: true));

        Assert.False(result.Success);
        Assert.Equal("The import has been canceled.", Assert.Single(result.Errors).Message);
        Assert.False(await _source.Groups.ExistsAsync("main"));
    }
}
