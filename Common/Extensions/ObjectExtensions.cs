/*
 * Formats dates and times for display, copies values between objects by property name, turns query
 * objects into query strings and back, reads enum descriptions and sends the API's JSON requests.
 * ToQueryString and GetFromQueryString are paired: Format writes each value with the invariant
 * culture and TryParse reads it back. Every Api* call goes through CreateRequest, which adds the
 * JSON body and the bearer token, and ReadAs reads replies with the same JSON options.
 */
using System.ComponentModel;
using System.Globalization;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json;
using System.Web;

namespace BeldeBex.Common.Extensions;

/// <summary>
/// Helpers shared by the client and the server: display formats, copying by property name, query
/// strings both ways, enum descriptions and the API's HTTP calls.
/// </summary>
public static class ObjectExtensions
{
    public const string DateTimeFormat = "dd.MM.yyyy HH:mm:ss";
    /// <summary>
    /// In TimeSpan formats colons must be escaped, and hh is the hours part without days, so 1 day
    /// 2 h 30 min shows as 02:30.
    /// </summary>
    public const string TimeFormat = @"hh\:mm";
    public const string TimeWithSecondsFormat = @"hh\:mm\:ss";

    /// <summary>
    /// Web defaults: camelCase names on write and case-insensitive names on read.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    public static string ToCommonFormat(this DateTime value) => value.ToString(DateTimeFormat, CultureInfo.InvariantCulture);

    public static string ToCommonFormat(this DateTime? value) => value?.ToCommonFormat() ?? "";

    public static string ToCommonFormat(this TimeSpan? value, bool isShowSeconds = true)
        => value?.ToString(isShowSeconds ? TimeWithSecondsFormat : TimeFormat, CultureInfo.InvariantCulture) ?? "";

    /// <summary>
    /// A new T with every readable property of source copied onto T's writable property of the same
    /// name, where the types fit (a value also fits its nullable form and back, when it has a value).
    /// </summary>
    public static T Copy<T>(this object source)
    {
        // Needs a public parameterless constructor on T; otherwise this throws.
        var result = Activator.CreateInstance<T>();
        foreach (var sourceProp in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            var destProp = typeof(T).GetProperty(sourceProp.Name, BindingFlags.Public | BindingFlags.Instance);
            if (destProp is null || !destProp.CanWrite || !sourceProp.CanRead || sourceProp.GetIndexParameters().Length > 0)
                continue;

            var value = sourceProp.GetValue(source);
            var destType = Nullable.GetUnderlyingType(destProp.PropertyType) ?? destProp.PropertyType;
            var sourceType = Nullable.GetUnderlyingType(sourceProp.PropertyType) ?? sourceProp.PropertyType;
            // An int fits an int? directly; an int? fits an int only when set, so a null source
            // leaves the target at its default, such as Guid.Empty. Properties with the same name
            // but other types are skipped, and reference values are assigned, so both objects
            // share them.
            if (destProp.PropertyType.IsAssignableFrom(sourceProp.PropertyType) || (destType == sourceType && value is not null))
                destProp.SetValue(result, value);
        }
        return result;
    }

    /// <summary>
    /// Sets the query's properties from a query string such as "?CompanyId=...&amp;Page=2"; names
    /// ignore case, unknown names and unreadable values are skipped.
    /// </summary>
    public static T GetFromQueryString<T>(this T query, string queryString) where T : class
    {
        // A leading "?" is dropped and values are URL-decoded; a repeated key joins its values
        // with commas, so "Page=1&Page=2" gives "1,2", which fails to parse and is skipped.
        var values = HttpUtility.ParseQueryString(queryString);
        foreach (var key in values.AllKeys)
        {
            // A part without "=" comes back under a null key and is skipped.
            var prop = key is null ? null : query.GetType().GetProperty(key,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (prop is null || !prop.CanWrite)
                continue;
            if (TryParse(values[key]!, prop.PropertyType, out var value))
                prop.SetValue(query, value);
        }
        return query;
    }

    /// <summary>
    /// The uri with the query's set properties appended as its query string.
    /// </summary>
    public static string ToQueryString(this object query, string uri)
    {
        // Base-class properties are included and only nulls are dropped, so non-nullable ones such
        // as Page and ItemsOnPage are always sent.
        var pairs = query.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
            .Select(p => (p.Name, Value: p.GetValue(query)))
            .Where(p => p.Value is not null)
            .Select(p => $"{p.Name}={Uri.EscapeDataString(Format(p.Value!))}")
            .ToArray();
        if (pairs.Length == 0)
            return uri;
        return uri + (uri.Contains('?') ? "&" : "?") + string.Join("&", pairs);
    }

    public static string GetDescription(this Enum value)
    {
        // An undefined value such as (UserRole)50 has no field, so the text falls back to "50".
        var field = value.GetType().GetField(value.ToString());
        return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
    }

    public static string AppendTraceId(this string message, string? traceId)
        => string.IsNullOrEmpty(traceId) ? message : $"{message} [{traceId}]";

    /// <summary>
    /// The response is returned as is; callers check its status.
    /// </summary>
    public static Task<HttpResponseMessage> ApiGet(this HttpClient client, string uri, string jwt)
        => client.SendAsync(CreateRequest(HttpMethod.Get, null, uri, jwt));

    public static Task<HttpResponseMessage> ApiPost(this HttpClient client, object content, string uri, string jwt)
        => client.SendAsync(CreateRequest(HttpMethod.Post, content, uri, jwt));

    public static Task<HttpResponseMessage> ApiPut(this HttpClient client, object content, string uri, string jwt)
        => client.SendAsync(CreateRequest(HttpMethod.Put, content, uri, jwt));

    public static Task<HttpResponseMessage> ApiPatch(this HttpClient client, object content, string uri, string jwt)
        => client.SendAsync(CreateRequest(HttpMethod.Patch, content, uri, jwt));

    public static Task<HttpResponseMessage> ApiDelete(this HttpClient client, object content, string uri, string jwt)
        => client.SendAsync(CreateRequest(HttpMethod.Delete, content, uri, jwt));

    public static async Task<T> ReadAs<T>(this HttpContent content)
        => (await content.ReadFromJsonAsync<T>(JsonOptions))!;

    private static HttpRequestMessage CreateRequest(HttpMethod method, object? content, string uri, string jwt)
    {
        var request = new HttpRequestMessage(method, uri);
        if (content is not null)
            request.Content = JsonContent.Create(content, content.GetType(), options: JsonOptions);
        // An empty jwt sends the request without an Authorization header.
        if (!string.IsNullOrEmpty(jwt))
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", jwt);
        return request;
    }

    /// <summary>
    /// DateTime uses the round-trip O format, which TryParse reads back with RoundtripKind, keeping
    /// the Kind; Guids, numbers and enums (as names) go through IFormattable, and bools fall to
    /// ToString's True or False.
    /// </summary>
    private static string Format(object value) => value switch
    {
        DateTime date => date.ToString("O", CultureInfo.InvariantCulture),
        IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString() ?? ""
    };

    private static bool TryParse(string text, Type type, out object? value)
    {
        var target = Nullable.GetUnderlyingType(type) ?? type;
        value = null;
        try
        {
            // Enum.Parse ignores case and also accepts numbers, so "vacuum" and "1" both give
            // PostType.Vacuum.
            if (target.IsEnum)
                value = Enum.Parse(target, text, true);
            else if (target == typeof(Guid))
                value = Guid.Parse(text);
            else if (target == typeof(DateTime))
                value = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            else if (target == typeof(TimeSpan))
                value = TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            else
                value = Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
            return true;
        }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException or ArgumentException)
        {
            return false;
        }
    }
}
