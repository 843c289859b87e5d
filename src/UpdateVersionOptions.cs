/*
 * Options for version updates; SkipValidation stays false unless it is set with an init, as in
 * Default.
 */
namespace Dalnonix.Cms.Preview1.Content;

public record UpdateVersionOptions
{
    public static readonly UpdateVersionOptions Default = new ();

    public bool SkipValidation {
        get => _skip;
        init => _skip = value;
    }

    private readonly bool _skip = false;
}
