using System.Text.Json.Serialization;

namespace BeldeBex.Client.Models.Telegram;

/// <summary>
/// The user part of the chat app's init data, named as the chat app sends it.
/// </summary>
public class BotInitData
{
    [JsonPropertyName("id")] public long Id { get; set; }
    [JsonPropertyName("first_name")] public string FirstName { get; set; } = "";
    [JsonPropertyName("username")] public string UserName { get; set; } = "";
}
