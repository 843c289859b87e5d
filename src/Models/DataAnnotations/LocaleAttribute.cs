/*
 * Validation attribute for members that hold a locale, such as "en" or "sv-SE". Null passes, so
 * optional locales may stay unset.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace Dalnonix.Cms.Preview1.Content.Models.DataAnnotations;

/// <summary>
/// Requires a culture name that .NET knows, or null.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
public sealed class LocaleAttribute : ValidationAttribute
{
    public override bool IsValid(object? value)
    {
        if (value is null) return true;
        if (value is not string { Length: > 0 } locale) return false;
        try
        {
            CultureInfo.GetCultureInfo(locale, predefinedOnly: true);
            return true;
        }
        catch (CultureNotFoundException)
        {
            return false;
        }
    }
}
