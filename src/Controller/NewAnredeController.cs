/*
 * Declares an empty controller class without any members.
 */
using Microsoft.AspNetCore.Mvc;

using BlazorApp.Helper;


namespace BlazorApp.Controller
{
    public class NewAnredeController : ControllerBase
    {
    }
}
