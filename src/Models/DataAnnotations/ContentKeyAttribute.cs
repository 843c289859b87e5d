/*
 * Validation attribute for members that hold a content key. Null passes, so optional keys may stay
 * unset.
 */
using System.ComponentModel.DataAnnotations;

namespace Dalnonix.Cms.Preview1.Content.Models.DataAnnotations;

/// <summary>
/// Requires a value that <see cref="ContentKey.IsValid"/> accepts, or null.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
public sealed class ContentKeyAttribute : ValidationAttribute
{
    public override bool IsValid(object? value) => value is null || value is string key && ContentKey.IsValid(key);
}
