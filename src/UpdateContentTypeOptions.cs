/*
 * Two flags for content type updates, both false unless set, either through the constructor or
 * through an init in a with-expression.
 */
namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Options for <see cref="IContentTypeRepository.UpdateAsync(Models.ContentType,UpdateContentTypeOptions,CancellationToken)"/>.
/// </summary>
public record UpdateContentTypeOptions(bool AllowCreate = false, bool IgnoreDataLossWarnings = false)
{
    /// <summary>
    /// Allow <see cref="IContentTypeRepository"/> to create new <see cref="IContentType">content type</see> definitions.
    /// </summary>
    public bool AllowCreate {
        get => _create;
        init => _create = value;
    }

    /// <summary>
    /// Ignore data loss warnings and complete the operation.
    /// </summary>
    public bool IgnoreDataLossWarnings {
        get => _ignoreWarn;
        init => _ignoreWarn = value;
    }

    /// <summary>
    /// The field initializers capture the positional parameters, so constructor values and later
    /// init assignments share one backing field per flag. For example, Default with { AllowCreate =
    /// true } copies Default and then sets _create to true, while _ignoreWarn stays false.
    /// </summary>
    private readonly bool _create = AllowCreate;
    private readonly bool _ignoreWarn = IgnoreDataLossWarnings;

    /// <summary>
    /// Default options used by <see cref="IContentTypeRepository.UpdateAsync(Models.ContentType, CancellationToken)"/>, features set with <see cref="UpdateContentTypeOptions"/>
    /// </summary>
    public static readonly UpdateContentTypeOptions Default = new (AllowCreate:false, IgnoreDataLossWarnings:false);
}
