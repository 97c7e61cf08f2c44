// Stand-in for the product's back-end web API (which commands the car-wash posts and is not part of
// this repository): in memory, with the routes the client calls under /api/v1. It also hosts the
// client, so one command starts the whole program on one origin.
using BeldeBex.ApiServer;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Users;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddProblemDetails();
builder.Services.AddSingleton(_ =>
{
    var store = Store.Load(Path.Combine(builder.Environment.ContentRootPath, builder.Configuration["DataFile"] ?? "data.json"));
    var account = builder.Configuration.GetSection("Account");
    store.AddAccount(account["UserName"]!, account["Password"]!, account["FirstName"] ?? "", account["LastName"] ?? "",
        Enum.Parse<UserRole>(account["Role"] ?? nameof(UserRole.Admin)));
    return store;
});

var app = builder.Build();
app.UseExceptionHandler();
app.UseStatusCodePages();
app.UseBlazorFrameworkFiles();
app.UseStaticFiles();

var lifetime = TimeSpan.FromMinutes(app.Configuration.GetValue("TokenLifetimeMinutes", 30));
var api = app.MapGroup("/api/v1");
api.MapAuthorization(lifetime);
api.MapTelegramMiniApp();
api.MapGroup("").AddEndpointFilter(Api.RequireToken).MapEntities();

app.MapGet("/telegram-web-app.js", () =>
    Results.File(Path.Combine(app.Environment.ContentRootPath, "..", "telegram-web-app.js"), "text/javascript"));
app.MapFallbackToFile("index.html");
app.Run();

public partial class Program;
