/*
 * Keeps browser-style local storage in memory for tests. Every value is held as JSON text in one
 * dictionary, so typed reads and writes go through System.Text.Json, while tests can read or
 * rewrite the raw text directly.
 */
using System.Text.Json;
using Blazored.LocalStorage;

namespace BeldeBex.Client.Tests;

/// <summary>
/// The browser's local storage for tests: values kept as JSON text, as the browser keeps them.
/// </summary>
public class MemoryLocalStorage : ILocalStorageService
{
    /// <summary>
    /// Public so tests can inspect or replace a stored entry's JSON, as the sign-in tests do with
    /// the token.
    /// </summary>
    public readonly Dictionary<string, string> Items = [];

    public event EventHandler<ChangingEventArgs>? Changing;
    public event EventHandler<ChangedEventArgs>? Changed;

    public ValueTask ClearAsync(CancellationToken cancellationToken = default) { Items.Clear(); return default; }
    /// <summary>
    /// A missing key gives the default for T, null for a class, without throwing.
    /// </summary>
    public ValueTask<T?> GetItemAsync<T>(string key, CancellationToken cancellationToken = default)
        => new(Items.TryGetValue(key, out var json) ? JsonSerializer.Deserialize<T>(json) : default);
    public ValueTask<string?> GetItemAsStringAsync(string key, CancellationToken cancellationToken = default)
        => new(Items.GetValueOrDefault(key));
    /// <summary>
    /// Position follows the dictionary's enumeration order, and an index past the end gives null.
    /// </summary>
    public ValueTask<string?> KeyAsync(int index, CancellationToken cancellationToken = default) => new(Items.Keys.ElementAtOrDefault(index));
    /// <summary>
    /// Copied to a list, so later writes do not change the sequence already handed out.
    /// </summary>
    public ValueTask<IEnumerable<string>> KeysAsync(CancellationToken cancellationToken = default) => new(Items.Keys.ToList());
    public ValueTask<bool> ContainKeyAsync(string key, CancellationToken cancellationToken = default) => new(Items.ContainsKey(key));
    public ValueTask<int> LengthAsync(CancellationToken cancellationToken = default) => new(Items.Count);
    public ValueTask RemoveItemAsync(string key, CancellationToken cancellationToken = default) { Items.Remove(key); return default; }
    public ValueTask RemoveItemsAsync(IEnumerable<string> keys, CancellationToken cancellationToken = default)
    {
        foreach (var key in keys)
            Items.Remove(key);
        return default;
    }
    /// <summary>
    /// Serialized first, so a string value is stored with its JSON quotes, unlike
    /// SetItemAsStringAsync, which keeps text as given.
    /// </summary>
    public ValueTask SetItemAsync<T>(string key, T data, CancellationToken cancellationToken = default)
        => SetItemAsStringAsync(key, JsonSerializer.Serialize(data));
    public ValueTask SetItemAsStringAsync(string key, string data, CancellationToken cancellationToken = default)
    {
        // Overwrites any value already under the key.
        Items[key] = data;
        return default;
    }
}
