/*
 * Defines the import and export contract for content packages and manifests, along with the
 * result, message and option types those calls use. Implementers supply only the options-taking
 * ImportManifestAsync, ImportAsync, ExportAsync and ExportManifestAsync. Every other overload is a
 * default interface member that copies a shared Default options instance with a with-expression
 * and forwards to one of those four. Overloads that take a container string first reject null and
 * then run ValidateContainer, so an invalid key throws before any import begins. Each import
 * returns an ImportPackageResult, and only its Errors list decides Success.
 */
using Dalnonix.Cms.Preview1.Content.Models;
using Dalnonix.Cms.Preview1.Content.Models.DataAnnotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Handles exporting and importing of packages of content and content definitions.
/// </summary>
/// <remarks>
/// During an export the handler will iterate through the referenced content to include
/// resources such as referenced media files and recursively appends all descendants of the content.
/// 
/// When exporting to a package the handler will maintain the referential structure of the exported content
/// such as if content or files are referenced more than once.
/// 
/// Developers can leverage the handler to move content between different environments instead of just as
/// a way for editors to export content for distributions between being published. In other words, the authors of
/// the system can distribute applications by including Dalnonix Content Cloud packages.
/// </remarks>
/// <example>
/// <code>
/// // Export a single content item
/// var packageHandler = // <Service dependency injection />
/// var package = await packageHandler.Export(ExportOptions
///     .CreateBuilder(Content.SiteStartGuid)
///     .WithoutDescendants() // Don't export the Start pages children
///     .Build(), CancellationToken);
/// </code>
/// </example>
public interface IPackageHandler
{
    // Import

    // ImportPackage
    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<ImportPackageResult> ImportManifestAsync(Manifest manifest, ImportPackageOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// Forwards ImportPackageOptions.Default unchanged. Like every default member here, it can be
    /// called only through an IPackageHandler reference, not through the implementing class.
    /// </summary>
    Task<ImportPackageResult> ImportManifestAsync(Manifest manifest, CancellationToken cancellationToken = default)
        => ImportManifestAsync(manifest, ImportPackageOptions.Default, cancellationToken);

    /// <summary>
    /// The with-expression copies Default and changes only IgnoreDataLossWarnings, so the shared
    /// Default stays untouched. For true, the forwarded options have Container null,
    /// OverwriteExistingContentItems false, IgnoreDataLossWarnings true and Locale null.
    /// </summary>
    Task<ImportPackageResult> ImportManifestAsync(Manifest manifest, bool ignoreDataLossWarnings, CancellationToken cancellationToken = default)
        => ImportManifestAsync(
            manifest, 
            ImportPackageOptions.Default with { IgnoreDataLossWarnings = ignoreDataLossWarnings },
            cancellationToken);

    // ImportEpiServerData
    Task<ImportPackageResult> ImportEpiserverDataAsync(Stream stream, CancellationToken cancellationToken = default)
        => ImportAsync(stream, PackageType.EpiserverData, cancellationToken);

    /// <summary>
    /// The null check comes first so that null raises ArgumentNullException instead of reaching
    /// ContentKey.IsValid. A key that fails IsValid raises InvalidModelException from
    /// ValidateContainer before ImportAsync is ever called.
    /// </summary>
    Task<ImportPackageResult> ImportEpiserverDataAsync(Stream stream, string container, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(container);
        ValidateContainer(container);

        // Fixes the package type to PackageType.EpiserverData and sets only Container. All other
        // options keep their default values.
        return ImportAsync(
            stream,
            PackageType.EpiserverData,
            ImportPackageOptions.Default with { Container = container },
            cancellationToken);
    }

    // ImportPackage
    Task<ImportPackageResult> ImportAsync(Stream stream, PackageType packageType, ImportPackageOptions options , CancellationToken cancellationToken = default);

    /// <summary>
    /// Applies the same two checks as the container overload above, but for any package type. The
    /// forwarded options differ from Default only in Container.
    /// </summary>
    Task<ImportPackageResult> ImportAsync(Stream stream, PackageType packageType, string container, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(container);
        ValidateContainer(container);

        return ImportAsync(
            stream,
            packageType,
            ImportPackageOptions.Default with { Container = container },
            cancellationToken);
    }

    Task<ImportPackageResult> ImportAsync(Stream stream, PackageType packageType, CancellationToken cancellationToken = default)
        => ImportAsync(stream, packageType, ImportPackageOptions.Default, cancellationToken);

    // Export

    Task ExportAsync(Stream stream, PackageType packageType, ExportPackageOptions options, CancellationToken cancellationToken = default);

    /// <summary>
    /// ExportPackageOptions.Default leaves both IncludeReadOnly and FormatOutput false.
    /// </summary>
    Task ExportAsync(Stream stream, PackageType packageType, CancellationToken cancellationToken = default)
        => ExportAsync(stream, packageType, ExportPackageOptions.Default, cancellationToken);

    /// <summary>
    /// Takes no stream and returns the result as an IManifest. The parameterless overload below
    /// passes ExportPackageOptions.Default.
    /// </summary>
    Task<IManifest> ExportManifestAsync(ExportPackageOptions options, CancellationToken cancellationToken = default);

    Task<IManifest> ExportManifestAsync(CancellationToken cancellationToken = default)
        => ExportManifestAsync(ExportPackageOptions.Default, cancellationToken);

    /// <summary>
    /// This private static interface helper is shared by the container overloads.
    /// CallerArgumentExpression fills paramName with the caller's argument text, which is container
    /// at both call sites, so the exception names that parameter.
    /// </summary>
    private static void ValidateContainer(string container, [CallerArgumentExpression("container")] string? paramName = null)
    {
        if (!ContentKey.IsValid(container))
        {
            throw new InvalidModelException($"The provided content key '{container}' is invalid. The current version only supports keys formatted as a GUID (UUID).", paramName);
        }
    }
}

/// <summary>
/// Keeps outcomes, errors and warnings in three separate mutable lists. Warnings do not affect
/// Success, so an import that has only warnings still counts as successful.
/// </summary>
public sealed class ImportPackageResult
{

    public ICollection<ImportPackageMessage> Outcomes { get; init; } = new List<ImportPackageMessage>();

    public ICollection<ImportPackageMessage> Errors { get; init; } = new List<ImportPackageMessage>();

    public ICollection<ImportPackageMessage> Warnings { get; init; } = new List<ImportPackageMessage>();

    /// <summary>
    /// True when Errors has no items; for example, Empty.Success is true and Canceled.Success is
    /// false.
    /// </summary>
    public bool Success => !Errors.Any();

    /// <summary>
    /// Canceled and Empty are computed properties that build a new instance on each read, so adding
    /// messages to one returned result never changes another. The cancel message uses the
    /// one-argument constructor, which leaves Section and Identifier as empty strings.
    /// </summary>
    [JsonIgnore]
    public static ImportPackageResult Canceled => new ()
    {
        Errors = new List<ImportPackageMessage>() { new ("The import has been canceled.") }
    };

    [JsonIgnore]
    public static ImportPackageResult Empty => new ();

    /// <summary>
    /// Note the argument order: the error text is the first parameter here but becomes the second
    /// constructor argument, after section.
    /// </summary>
    public static ImportPackageResult FromError(string error, string section, string? identifier = null)
        => new ()
        {
            Errors = new List<ImportPackageMessage>() { new(section, error, identifier) }
        };
}

public class ImportPackageMessage
{
    /// <summary>
    /// Values for Section. Because they are internal, only this assembly can refer to them.
    /// </summary>
    internal const string ContentTypesSection = "contentTypes";
    internal const string PropertyGroupSection = "propertyGroups";
    internal const string ContentSection = "content";

    public string Section { get; init; }

    public string Message { get; init; } = string.Empty;

    public string? Identifier { get; init; }

    /// <summary>
    /// Chains through the one-argument constructor, so Section, Message and Identifier all start as
    /// empty strings rather than null.
    /// </summary>
    public ImportPackageMessage() : this(string.Empty)
    {

    }

    public ImportPackageMessage(string message) : this(string.Empty, message, string.Empty)
    {

    }

    /// <summary>
    /// Identifier defaults to null here, whereas the one-argument constructor passes an empty
    /// string.
    /// </summary>
    public ImportPackageMessage(string section, string message, string? identifier = null)
    {
        Section = section;
        Message = message;
        Identifier = identifier;
    }
}

/// <summary>
/// The positional parameters seed the explicit init properties, so both a constructor call with
/// IncludeReadOnly true and a with-expression on Default that sets FormatOutput work. Default has
/// both flags false.
/// </summary>
public record ExportPackageOptions(bool IncludeReadOnly = false, bool FormatOutput = false)
{
    public static readonly ExportPackageOptions Default = new (IncludeReadOnly: false, FormatOutput: false);
    
    public bool IncludeReadOnly { get; init; } = IncludeReadOnly;

    public bool FormatOutput { get; init; } = FormatOutput;
}

/// <summary>
/// Every setting defaults to null or false. Default is one shared instance, so callers should vary
/// options through with-expressions, which copy it.
/// </summary>
public record ImportPackageOptions
{
    public static readonly ImportPackageOptions Default = new();

    /// <summary>
    /// The container overloads set this only after the key has passed ContentKey.IsValid.
    /// </summary>
    [ContentKey]
    public string? Container { get; init; }

    public bool OverwriteExistingContentItems { get; init; }

    public bool IgnoreDataLossWarnings { get; init; }

    [Locale]
    public string? Locale { get; init; }
}
