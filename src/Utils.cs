namespace BeldeBex.Client;

public static class Utils
{
    /// <summary>
    /// A duration as minutes and seconds, e.g. 125 seconds as "02:05"; whole hours count as minutes.
    /// </summary>
    public static string ToMmSs(this TimeSpan value) => $"{(int)value.TotalMinutes:D2}:{value.Seconds:D2}";
}
