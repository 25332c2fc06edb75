/*
 * Configures the server app: Identity with roles stored in MySQL, Razor Pages, and Blazor Server
 * with per-circuit services. It then creates the tables before serving requests.
 */
using BlazorApp.Data;
using BlazorApp.Helper;
using BlazorApp.Models;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Radzen;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();

string connection = new ParameterHelper().GetConnString("BWPMConnection");
// AutoDetect connects at startup to read the server version, so the database must be reachable
// when the app starts.
builder.Services.AddDbContext<ApplicationDbContext>(options => options.UseMySql(connection, ServerVersion.AutoDetect(connection)));
builder.Services.AddDefaultIdentity<IdentityUser>()
    .AddRoles<IdentityRole>()
    .AddEntityFrameworkStores<ApplicationDbContext>();

builder.Services.AddRazorPages();
builder.Services.AddServerSideBlazor();
builder.Services.AddHttpContextAccessor();
builder.Services.AddBlazoredSessionStorage();
builder.Services.AddRadzenComponents();
builder.Services.AddScoped<MenuService>();
builder.Services.AddScoped<ThemeState>();
builder.Services.AddScoped<ExampleService>();

var app = builder.Build();

// The context is scoped, so it is resolved from a scope made here; Anlegen runs once, before
// app.Run starts serving.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Anlegen();
}

app.UseStaticFiles();
app.UseRouting();
app.UseAuthentication();
app.UseAuthorization();

app.MapRazorPages();
app.MapBlazorHub();
app.MapFallbackToPage("/_Host");

app.Run();
