/*
 * The library's one short example: it joins the in-memory repositories as a back end would,
 * defines a property group and a content type, creates and publishes a content item, prints it,
 * and prints the exported JSON package.
 */
using Dalnonix.Cms.Preview1.Content;
using Dalnonix.Cms.Preview1.Content.Models;
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

IPropertyFormatRepository formats = new PropertyFormatRepository();
IPropertyGroupRepository groups = new PropertyGroupRepository();
// The content type repository checks groups and formats against the two repositories built above,
// and the content repository checks content against this one, so all of them must share these
// instances.
IContentTypeRepository contentTypes = new ContentTypeRepository(groups, formats);
IContentRepository content = new ContentRepository(contentTypes);
IWorkspaceRepository workspaces = new WorkspaceRepository();
IWorkspaceItemRepository workspaceItems = new WorkspaceItemRepository(workspaces);
IPackageHandler packages = new PackageHandler(groups, contentTypes, formats, content);

// The group must exist before the content type is created, since the type check rejects any
// property that names a missing group.
await groups.CreateAsync(new PropertyGroup { Key = "main", DisplayName = "Main" });
await contentTypes.CreateAsync(new ContentType
{
    Key = "article",
    DisplayName = "Article",
    BaseType = ContentBaseType.Page,
    Properties = new Dictionary<string, PropertyDefinition>
    {
        ["title"] = new() { Format = "string", Group = "main" },
        ["rating"] = new() { Format = "integer", Group = "main" },
    },
});

// Key is left empty, so the repository makes a new GUID key; unless validation is skipped, "5"
// must parse as a long to fit the "integer" format.
var draft = await content.CreateAsync(new ContentItem
{
    ContentType = "article",
    Locale = "en",
    DisplayName = "Hello",
    Properties = { ["title"] = "Hello, world", ["rating"] = "5" },
});
var published = await content.PublishAsync(new ContentReference(draft.Key, draft.Locale));

Console.WriteLine($"{published.DisplayName} ({published.Key}, {published.Locale}, version {published.Version}): {published.Status}");
foreach (var (name, value) in published.Properties)
{
    Console.WriteLine($"  {name} = {value}");
}

// ToArray below returns everything written, whatever the stream position, so no rewind is needed.
using var package = new MemoryStream();
await packages.ExportAsync(package, PackageType.Json, ExportPackageOptions.Default with { FormatOutput = true });
Console.WriteLine(System.Text.Encoding.UTF8.GetString(package.ToArray()));
