/*
 * The in-memory collection behind the keyed repositories. It keeps entries in the order they were
 * created, stores and hands out copies, and applies the shared rules: a missing key throws
 * KeyNotFoundException, a key that is already there throws InvalidOperationException on create,
 * and an update of a missing key creates it only when asked to.
 */
namespace Dalnonix.Cms.Preview1.Content;

/// <summary>
/// Entries of one kind, known by a key.
/// </summary>
internal sealed class KeyedStore<T> where T : class
{
    private readonly List<T> _items = new();
    private readonly string _kind;
    private readonly Func<T, string> _keyOf;
    private readonly Func<T, T> _copy;

    public KeyedStore(string kind, Func<T, string> keyOf, Func<T, T>? copy = null)
    {
        _kind = kind;
        _keyOf = keyOf;
        _copy = copy ?? (item => item);
    }

    public IEnumerable<T> Items => _items.Select(_copy).ToList();

    public bool Contains(string key) => IndexOf(key) >= 0;

    public T Get(string key) => _copy(_items[IndexOrThrow(key)]);

    public T Create(T item)
    {
        ArgumentNullException.ThrowIfNull(item);
        if (Contains(_keyOf(item)))
        {
            throw new InvalidOperationException($"The {_kind} '{_keyOf(item)}' already exists.");
        }
        _items.Add(_copy(item));
        return _copy(item);
    }

    public T Update(T item, bool allowCreate)
    {
        ArgumentNullException.ThrowIfNull(item);
        var index = IndexOf(_keyOf(item));
        if (index < 0) return allowCreate ? Create(item) : throw NotFound(_keyOf(item));
        _items[index] = _copy(item);
        return _copy(item);
    }

    public T Delete(string key)
    {
        var index = IndexOrThrow(key);
        var item = _items[index];
        _items.RemoveAt(index);
        return item;
    }

    private int IndexOf(string key)
    {
        ArgumentNullException.ThrowIfNull(key);
        return _items.FindIndex(item => _keyOf(item) == key);
    }

    private int IndexOrThrow(string key)
    {
        var index = IndexOf(key);
        return index >= 0 ? index : throw NotFound(key);
    }

    private KeyNotFoundException NotFound(string key) => new($"The {_kind} '{key}' was not found.");
}
