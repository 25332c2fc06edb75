/*
 * Declares UserListBase as a subclass of ListBase with an empty body, so all of its behavior comes
 * from ListBase.
 */
using BlazorApp.Controller;
using Microsoft.AspNetCore.Components;
using BWPMModels;
using Syncfusion.Blazor.Grids;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components.Routing;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Security.Claims;

namespace BlazorApp.Pages.Admin.User
{
    /// <summary>
    /// Anything deriving from this type gets only what ListBase provides.
    /// </summary>
    public class UserListBase : ListBase
    {
    }
}
