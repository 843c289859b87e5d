/*
 * Settings for metadata updates; it holds no members besides the shared Default.
 */
namespace Dalnonix.Cms.Preview1.Content;

public record UpdateContentMetadataOptions
{
    public static readonly UpdateContentMetadataOptions Default = new ();
}
