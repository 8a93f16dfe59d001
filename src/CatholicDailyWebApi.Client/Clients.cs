// The maker's client of its web API (not published), written from the app's callers: JSON (web defaults) over relative routes; non-success responses throw.
using System.Net.Http.Json;

namespace CatholicDailyWebApi.Client;

/// <summary>
/// Base for clients that fetch a whole list from one route. Routes are relative, so the HttpClient
/// needs a BaseAddress.
/// </summary>
public abstract class ListClient<T>(HttpClient httpClient, string route)
{
    /// <summary>
    /// A JSON null body gives null here, not an empty list.
    /// </summary>
    public async Task<ICollection<T>> GetAsync() => await httpClient.GetFromJsonAsync<List<T>>(route);
}

public class OnlineMassesClient(HttpClient httpClient) : ListClient<CalendarEvent>(httpClient, "api/OnlineMasses");

public class ReflectionsClient(HttpClient httpClient) : ListClient<Reading>(httpClient, "api/Reflections");

public class AudioReadingsClient(HttpClient httpClient) : ListClient<Reading>(httpClient, "api/AudioReadings");

public class PrayersClient(HttpClient httpClient) : ListClient<Prayer>(httpClient, "api/Prayers");

public class TextReadingsClient(HttpClient httpClient)
{
    /// <summary>
    /// The parts go into the path unpadded, e.g. 2024, 3, 7 and "en" request
    /// api/TextReadings/2024/3/7/en.
    /// </summary>
    public async Task<ICollection<TextReading>> GetAsync(int year, int month, int day, string language) =>
        await httpClient.GetFromJsonAsync<List<TextReading>>($"api/TextReadings/{year}/{month}/{day}/{language}");
}

public class BibleClient(HttpClient httpClient)
{
    public Task<string> GetAsync() => httpClient.GetStringAsync("api/Bible");
}
