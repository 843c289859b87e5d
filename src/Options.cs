/*
 * Holds the option records taken by the repository methods, each with a static Default that the
 * convenience overloads send when the caller gives none. Paging records derive from ListOptions
 * and share its Skip and Take, which start at 0 and 20 unless a subclass constructor changes them.
 * Most flags are init-only bools that start false, so each Default turns them all off. Variations
 * are built with object initializers or with-expressions.
 */
using Dalnonix.Cms.Preview1.Content.Models;
using Dalnonix.Cms.Preview1.Content.Models.DataAnnotations;

namespace Dalnonix.Cms.Preview1.Content;
public record ListOptions
{
    /// <summary>
    /// This single instance is shared by every caller that passes Default. Because Skip and Take
    /// have public setters, assigning to them here changes the paging for all of those callers.
    /// </summary>
    public static readonly ListOptions Default = new();
    public ListOptions() { }
    /// <summary>
    /// Zero is allowed for both values and only negatives throw. Example: (0, 0) is accepted, while
    /// (-1, 10) throws.
    /// </summary>
    public ListOptions(int skip, int take)
    {
        if (skip < 0 || take < 0)
        {
            throw new ArgumentException("Skip or take cannot be a negative number");
        }
        Skip = skip;
        Take = take;
    }
    public int Skip { get; set; }
    public int Take { get; set; } = 20;
}

public record GetPathOptions : ListOptions
{
    public static readonly GetPathOptions Default = new();
    /// <summary>
    /// Chains to the checked constructor, so path listings start at Skip 0 with a page of 100
    /// instead of 20.
    /// </summary>
    public GetPathOptions() : base(0, 100) { }
}

public record ListContentOptions : ListOptions
{
    public static ListContentOptions Default { get; } = new ListContentOptions();
    /// <summary>
    /// Runs after the property initializers, so a null statuses argument replaces the Published
    /// default with null, and Locales stays as passed.
    /// </summary>
    public ListContentOptions(IEnumerable<string>? locales, IEnumerable<VersionStatus>? statuses)
    {
        Locales = locales;
        Statuses = statuses;
    }

    /// <summary>
    /// Keeps Statuses at Published only and leaves Locales null. Default and the key-only version
    /// listing use this form.
    /// </summary>
    public ListContentOptions()
    {
        Statuses = new[] { VersionStatus.Published };
    }
    public IEnumerable<string>? Locales { get; set; }
    public IEnumerable<VersionStatus>? Statuses { get; set; } = new[] { VersionStatus.Published };
}

public record GetContentMetadataOptions
{
    public static readonly GetContentMetadataOptions Default = new();
    public bool AllowDeleted { get; init; }
}

public record CreateVersionOptions
{
    public static readonly CreateVersionOptions Default = new();
    public bool SkipValidation { get; init; }
}

public record GetContentOptions
{
    public static readonly GetContentOptions Default = new();
}

public record CreateContentOptions
{
    public static readonly CreateContentOptions Default = new();
    public bool SkipValidation { get; init; }
}

public record DeleteContentOptions
{
    public static readonly DeleteContentOptions Default = new();

    public bool Permanent { get; init; }
}

public record CopyContentOptions
{
    /// <summary>
    /// Turns off every flag and leaves Container and Owner null.
    /// </summary>
    public static readonly CopyContentOptions Default = new();
    /// <summary>
    /// Allow content to be copied from a deleted content item as well
    /// </summary>
    public bool AllowDeleted { get; init; }

    /// <summary>
    /// A optional container key to set as container for the copied content
    /// </summary>
    [ContentKey]
    public string? Container { get; init; }

    /// <summary>
    /// A optional owner key to set as owner for the copied content
    /// </summary>
    [ContentKey]
    public string? Owner { get; init; }

    /// <summary>
    /// Allow the copied content to retain its published status
    /// </summary>
    public bool KeepPublishedStatus { get; init; }
}
