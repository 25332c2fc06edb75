using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;

namespace BlazorApp.Pages.Admin
{
    /// <summary>
    /// Base of the list and company pages: they need a signed-in user and read its id from the
    /// cascading authentication state.
    /// </summary>
    [Authorize]
    public class ListBase : ComponentBase
    {
        [CascadingParameter]
        protected Task<AuthenticationState> authenticationStateTask { get; set; }
    }
}
