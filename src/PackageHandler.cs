/*
 * Exports the back end as a manifest or a JSON package, and imports packages through a PackageJob:
 * property groups, then content types, then content items, each entry giving an outcome, a warning
 * or an error message. An error in one entry does not stop the import; a canceled token does,
 * between entries.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using Dalnonix.Cms.Preview1.Content.Models;
using Dalnonix.Cms.Preview1.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// <see cref="IPackageHandler"/> over the repositories of a back end.
/// </summary>
public sealed class PackageHandler : IPackageHandler
{
    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading; this instance reads every
    /// JSON package and writes exports unless FormatOutput is set.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
    private static readonly JsonSerializerOptions IndentedJson = new(JsonSerializerDefaults.Web) { WriteIndented = true };

    private readonly IPropertyGroupRepository _groups;
    private readonly IContentTypeRepository _contentTypes;
    private readonly IPropertyFormatRepository _formats;
    private readonly IContentRepository _content;

    /// <summary>
    /// Every repository is required; a null one throws ArgumentNullException before any field is
    /// set.
    /// </summary>
    public PackageHandler(IPropertyGroupRepository groups, IContentTypeRepository contentTypes, IPropertyFormatRepository formats, IContentRepository content)
    {
        ArgumentNullException.ThrowIfNull(groups);
        ArgumentNullException.ThrowIfNull(contentTypes);
        ArgumentNullException.ThrowIfNull(formats);
        ArgumentNullException.ThrowIfNull(content);
        _groups = groups;
        _contentTypes = contentTypes;
        _formats = formats;
        _content = content;
    }

    public async Task<IManifest> ExportManifestAsync(ExportPackageOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(options);
        var groups = await _groups.ListAsync(cancellationToken);
        // Take is raised to int.MaxValue so the listing returns every content type instead of one
        // page.
        var types = await _contentTypes.ListAsync(ListContentTypeOptions.Default with { Take = int.MaxValue }, cancellationToken);
        // Property formats are included only when IncludeReadOnly is set; otherwise the manifest
        // gets an empty list.
        var formats = options.IncludeReadOnly ? await _formats.ListAsync(cancellationToken) : Enumerable.Empty<IPropertyFormat>();
        // Lists versions with both constructor arguments null and no page limit, only to learn
        // which keys and locales exist.
        var versions = await _content.ListVersionsAsync(new ListContentOptions(null, null) { Take = int.MaxValue }, cancellationToken);
        var items = new List<ContentItem>();
        // Each key and locale pair is fetched once, so the manifest holds one item per pair, the
        // version GetAsync gives for it, not every version. Example: versions 1 and 2 in en and 3
        // in sv of one key give two items. A pair for which GetAsync returns null is skipped.
        foreach (var (key, locale) in versions.Select(v => (v.Key, v.Locale)).Distinct())
        {
            if (await _content.GetAsync(new ContentReference(key, locale), cancellationToken) is { } current)
            {
                // The properties are copied into a new dictionary so the manifest does not share
                // the repository item's dictionary.
                items.Add(new ContentItem
                {
                    Key = current.Key,
                    ContentType = current.ContentType,
                    Container = current.Container,
                    Owner = current.Owner,
                    Locale = current.Locale,
                    Version = current.Version,
                    Status = current.Status,
                    DisplayName = current.DisplayName,
                    Properties = new Dictionary<string, string?>(current.Properties),
                    DelayPublishUntil = current.DelayPublishUntil,
                });
            }
        }

        return new Manifest
        {
            PropertyGroups = groups.Select(g => new PropertyGroup { Key = g.Key, DisplayName = g.DisplayName, Source = g.Source }).ToList(),
            ContentTypes = types.Select(t => new ContentType
            {
                Key = t.Key,
                DisplayName = t.DisplayName,
                BaseType = t.BaseType,
                Source = t.Source,
                MayContainContentTypes = t.MayContainContentTypes.ToList(),
                Properties = new Dictionary<string, PropertyDefinition>(t.Properties),
            }).ToList(),
            PropertyFormats = formats.Select(f => new PropertyFormat { Key = f.Key }).ToList(),
            ContentItems = items,
        };
    }

    public async Task ExportAsync(Stream stream, PackageType packageType, ExportPackageOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(stream);
        ArgumentNullException.ThrowIfNull(options);
        // Only the JSON format can be written; any other PackageType throws NotSupportedException
        // before anything is read or written.
        if (packageType != PackageType.Json)
        {
            throw new NotSupportedException($"Packages of type {packageType} can only be imported.");
        }
        var manifest = await ExportManifestAsync(options, cancellationToken);
        await JsonSerializer.SerializeAsync(stream, manifest, options.FormatOutput ? IndentedJson : Json, cancellationToken);
    }

    public async Task<ImportPackageResult> ImportAsync(Stream stream, PackageType packageType, ImportPackageOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(stream);
        // JSON is deserialized into a Manifest; every other type is parsed as XML by
        // LegacyPackageReader. A JSON body of null yields null, which ImportManifestAsync rejects
        // with ArgumentNullException.
        var manifest = packageType == PackageType.Json
            ? await JsonSerializer.DeserializeAsync<Manifest>(stream, Json, cancellationToken)
            : LegacyPackageReader.Read(stream);
        return await ImportManifestAsync(manifest!, options, cancellationToken);
    }

    public async Task<ImportPackageResult> ImportManifestAsync(Manifest manifest, ImportPackageOptions options, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(manifest);
        ArgumentNullException.ThrowIfNull(options);
        // Checks the data annotations of all option properties and throws ValidationException
        // before any entry is imported.
        Validator.ValidateObject(options, new ValidationContext(options), true);
        var outcomes = new List<PackageJobMessage>();
        var warnings = new List<PackageJobMessage>();
        var errors = new List<PackageJobMessage>();
        // The job holds the three lists by reference, so messages added in the loop below end up
        // in the result built from it.
        var job = new PackageJob(Guid.NewGuid().ToString("N"))
        {
            Created = DateTimeOffset.UtcNow,
            Status = PackageJobStatus.Running,
            Outcomes = outcomes,
            Warnings = warnings,
            Errors = errors,
        };

        // Steps is lazy, so each entry's step is built only as the loop reaches it, after the
        // cancellation check.
        foreach (var (section, key, step) in Steps(manifest, options, cancellationToken))
        {
            // Cancellation between entries returns Canceled and drops the collected messages;
            // entries already imported stay in the repositories.
            if (cancellationToken.IsCancellationRequested) return ImportPackageResult.Canceled;
            try
            {
                // A step reporting done adds an outcome, one reporting not done adds a warning;
                // both carry the section and the entry key.
                var (done, message) = await step();
                (done ? outcomes : warnings).Add(new PackageJobMessage(section, message, key));
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                // Any other exception becomes an error with its message and the loop goes on to
                // the next entry; an OperationCanceledException is not caught and leaves the
                // method.
                errors.Add(new PackageJobMessage(section, e.Message, key));
            }
        }

        // Warnings alone still give Completed; one error makes the job Faulted.
        job.Status = errors.Count > 0 ? PackageJobStatus.Faulted : PackageJobStatus.Completed;
        return job.ToImportPackageResult();
    }

    /// <summary>
    /// The entries of the manifest in import order, each with the step that imports it and tells
    /// whether it was done (an outcome) or left (a warning).
    /// </summary>
    private IEnumerable<(string Section, string Key, Func<Task<(bool Done, string Message)>> Step)> Steps(Manifest manifest, ImportPackageOptions options, CancellationToken cancellationToken)
    {
        // Entries come in a fixed order: groups, formats, content types, then content items, so
        // content types exist before the items that name them are created.
        foreach (var group in manifest.PropertyGroups)
        {
            yield return (ImportPackageMessage.PropertyGroupSection, group.Key, async () =>
            {
                await _groups.UpdateAsync(group, new UpdatePropertyGroupOptions(AllowCreate: true), cancellationToken);
                return (true, "The property group was imported.");
            });
        }
        foreach (var format in manifest.PropertyFormats)
        {
            // Formats are never written; each listed format gives a warning under the content
            // types section.
            yield return (ImportPackageMessage.ContentTypesSection, format.Key,
                () => Task.FromResult((false, "Property formats are read-only and were not imported.")));
        }
        foreach (var type in manifest.ContentTypes)
        {
            yield return (ImportPackageMessage.ContentTypesSection, type.Key, async () =>
            {
                await _contentTypes.UpdateAsync(type, new UpdateContentTypeOptions(AllowCreate: true, options.IgnoreDataLossWarnings), cancellationToken);
                return (true, "The content type was imported.");
            });
        }
        // Shared by all content steps of this import: it collects the keys CreateAsync returned,
        // so a later entry with such a key adds a version even when OverwriteExistingContentItems
        // is off.
        var created = new HashSet<string>();
        foreach (var item in manifest.ContentItems)
        {
            yield return (ImportPackageMessage.ContentSection, item.Key, () => ImportContentAsync(item, options, created, cancellationToken));
        }
    }

    private async Task<(bool Done, string Message)> ImportContentAsync(ContentItem item, ImportPackageOptions options, ISet<string> created, CancellationToken cancellationToken)
    {
        // The item's own container wins over the option, but the option's locale wins over the
        // item's. Example: item container C and locale en with options container D and locale sv
        // give container C and locale sv.
        var content = item with { Container = item.Container ?? options.Container, Locale = options.Locale ?? item.Locale };
        // An empty key, or one with no metadata even among deleted content, is created as new;
        // AllowDeleted makes a soft-deleted key count as existing.
        if (content.Key.Length == 0 || await _content.GetMetadataAsync(content.Key, new GetContentMetadataOptions { AllowDeleted = true }, cancellationToken) is null)
        {
            created.Add((await _content.CreateAsync(content, cancellationToken)).Key);
            return (true, "The content item was created.");
        }
        // Content that was there before this import is left alone unless
        // OverwriteExistingContentItems is set, giving a warning.
        if (!created.Contains(content.Key) && !options.OverwriteExistingContentItems)
        {
            return (false, "The content item already exists and was not overwritten.");
        }
        // Overwriting adds a new version under the key rather than replacing the stored versions.
        await _content.CreateVersionAsync(content, cancellationToken);
        return (true, "A version of the content item was added.");
    }
}
