namespace BlazorApp.Models
{
    /// <summary>
    /// The theme chosen in the layout's picker, one per circuit.
    /// </summary>
    public class ThemeState
    {
        public string CurrentTheme { get; set; } = "default";
    }
}
