namespace BlazorApp.Models
{
    /// <summary>
    /// Injected by MainLayout; nothing calls it.
    /// </summary>
    public class ExampleService
    {
    }
}
