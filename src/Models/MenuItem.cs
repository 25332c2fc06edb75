using System.Collections.Generic;

namespace BlazorApp.Models
{
    /// <summary>
    /// Entry of the sidebar menu; Children make it a group.
    /// </summary>
    public class MenuItem
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public string Icon { get; set; }
        public bool Expanded { get; set; }
        public IEnumerable<MenuItem> Children { get; set; }
    }
}
