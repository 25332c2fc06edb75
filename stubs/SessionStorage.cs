// Stand-in for Blazored.SessionStorage (not served here): only what this project's pages use. Values are kept as
// JSON in the browser's window.sessionStorage through IJSRuntime; a missing key reads as default(T).
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace Blazored.SessionStorage;

public interface ISessionStorageService
{
    Task<T> GetItemAsync<T>(string key);
    Task SetItemAsync<T>(string key, T data);
}

public class SessionStorageService : ISessionStorageService
{
    private readonly IJSRuntime js;

    public SessionStorageService(IJSRuntime js) => this.js = js;

    public async Task<T> GetItemAsync<T>(string key)
    {
        string json = await js.InvokeAsync<string>("sessionStorage.getItem", key);
        return string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json);
    }

    public async Task SetItemAsync<T>(string key, T data) =>
        await js.InvokeVoidAsync("sessionStorage.setItem", key, JsonSerializer.Serialize(data));
}

public static class SessionStorageServiceCollectionExtensions
{
    /// <summary>Registers ISessionStorageService, one per circuit.</summary>
    public static IServiceCollection AddBlazoredSessionStorage(this IServiceCollection services) =>
        services.AddScoped<ISessionStorageService, SessionStorageService>();
}
