/*
 * Declares the repository contract for property groups: get, list, create, update, delete and an
 * existence check. Every operation except ExistsAsync has an options overload that implementers
 * supply and that is hidden from editor completion. Each of these also has a short default
 * overload that forwards the matching options record's shared Default. The options records are
 * empty apart from ListPropertyGroupOptions, which carries a Sources sequence, and
 * UpdatePropertyGroupOptions, whose AllowCreate flag is false by default.
 */
using Dalnonix.Cms.Preview1.Content.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Contains methods for getting, creating, updating, and deleting <see cref="IPropertyGroup"/>s.
/// </summary>
public interface IPropertyGroupRepository
{
    /// <summary>
    /// EditorBrowsable Never only hides this overload from code completion in consuming projects;
    /// it remains callable.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<IPropertyGroup> GetAsync(string key, GetPropertyGroupOptions options, CancellationToken cancellationToken = default);
    Task<IPropertyGroup> GetAsync(string key, CancellationToken cancellationToken = default)
        => GetAsync(key, GetPropertyGroupOptions.Default, cancellationToken);

    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<IPagedEnumerable<IPropertyGroup>> ListAsync(ListPropertyGroupOptions options, CancellationToken cancellationToken = default);
    Task<IPagedEnumerable<IPropertyGroup>> ListAsync(CancellationToken cancellationToken = default)
        => ListAsync(ListPropertyGroupOptions.Default, cancellationToken);

    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<IPropertyGroup> CreateAsync(PropertyGroup group, CreatePropertyGroupOptions options, CancellationToken cancellationToken = default);
    Task<IPropertyGroup> CreateAsync(PropertyGroup group, CancellationToken cancellationToken = default)
        => CreateAsync(group, CreatePropertyGroupOptions.Default, cancellationToken);

    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<IPropertyGroup> UpdateAsync(PropertyGroup group, UpdatePropertyGroupOptions options, CancellationToken cancellationToken = default);
    Task<IPropertyGroup> UpdateAsync(PropertyGroup group, CancellationToken cancellationToken = default)
        => UpdateAsync(group, UpdatePropertyGroupOptions.Default, cancellationToken);

    /// <summary>
    /// Like create and update, delete returns an IPropertyGroup rather than no value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<IPropertyGroup> DeleteAsync(string key, DeletePropertyGroupOptions options, CancellationToken cancellationToken = default);
    Task<IPropertyGroup> DeleteAsync(string key, CancellationToken cancellationToken = default)
        => DeleteAsync(key, DeletePropertyGroupOptions.Default, cancellationToken);

    /// <summary>
    /// Has no options overload or default body, so implementers must provide it directly.
    /// </summary>
    Task<bool> ExistsAsync(string key, CancellationToken cancellationToken = default);
}

/// <summary>
/// Options for getting a <see cref="IPropertyGroup"/>.
/// </summary>
public record GetPropertyGroupOptions
{
    public static readonly GetPropertyGroupOptions Default = new ();
}

/// <summary>
/// Options for listing <see cref="IPropertyGroup"/>.
/// </summary>
public record ListPropertyGroupOptions(IEnumerable<string>? Sources = null)
{
    /// <summary>
    /// Passing null yields an empty Sources sequence, so Default holds no sources.
    /// </summary>
    public static readonly ListPropertyGroupOptions Default = new(Sources: null);

    /// <summary>
    /// The field initializer receives the primary constructor argument, so new(null) gives an empty
    /// sequence. The init accessor below throws on null, so a with-expression that sets Sources to
    /// null raises ArgumentNullException. Record equality compares this field by reference, not by
    /// its items.
    /// </summary>
    private IEnumerable<string> _sources = Sources ?? Enumerable.Empty<string>();

    /// <summary>
    /// Gets or inits a collection of sources that limits the results.
    /// </summary>
    public IEnumerable<string> Sources
    {
        get => _sources;
        init => _sources = value ?? throw new ArgumentNullException(nameof(value));
    }
}

/// <summary>
/// Options for creating a <see cref="IPropertyGroup"/>.
/// </summary>
public record CreatePropertyGroupOptions
{
    public static readonly CreatePropertyGroupOptions Default = new ();
}

/// <summary>
/// Options for updating a <see cref="IPropertyGroup"/>.
/// </summary>
public record UpdatePropertyGroupOptions(bool AllowCreate = false)
{
    /// <summary>
    /// Default passes AllowCreate false, so the short UpdateAsync overload never requests a create.
    /// </summary>
    public static readonly UpdatePropertyGroupOptions Default = new (AllowCreate: false);

    /// <summary>
    /// Gets or inits a value indication whether *updating* the group should create it if it is missing.
    /// </summary>
    /// <remarks>In other words; this will turn the Update to a Create if missing- making it an Upsert.</remarks>
    public bool AllowCreate { get; init; } = AllowCreate;
}
