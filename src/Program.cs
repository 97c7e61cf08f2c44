/*
 * Starts the WebAssembly client: it mounts App on the #app element, registers an HttpClient based
 * at the host's address and then the client's own services, and runs. AddClientServices puts the
 * MudBlazor and local storage services, the toast presenter, the spinner, the web API client, the
 * auth service and one API service per entity into the container, each as scoped, which in a
 * WebAssembly app means one instance for the app's life.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor.Services;
using BeldeBex.Client;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Auth;
using BeldeBex.Client.Services.Base;
using BeldeBex.Client.Services.Bl;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");

// The API is served from the same origin as the client.
builder.Services.AddScoped(_ => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
builder.Services.AddClientServices();

// Every registration must come before Build; services added to builder.Services afterwards are not
// seen by the built host.
await builder.Build().RunAsync();

namespace BeldeBex.Client
{
    public static class ClientServices
    {
        /// <summary>
        /// Everything the pages inject but the HttpClient, which the host supplies.
        /// </summary>
        public static IServiceCollection AddClientServices(this IServiceCollection services)
        {
            // MudBlazor components inject the dialog, snackbar and related services this adds, so
            // pages using them fail to render without it.
            services.AddMudServices();
            services.AddBlazoredLocalStorage();
            services.AddScoped<IMessagePresenter, ToastsMessagePresenter>();
            services.AddScoped<ISpinnerService, SpinnerService>();
            services.AddScoped<IWebApiClient, WebApiClient>();
            services.AddScoped<IAuthService, AuthService>();
            services.AddScoped<ICompaniesApi, CompaniesApi>();
            services.AddScoped<ICompanyOwnersApi, CompanyOwnersApi>();
            services.AddScoped<ICarWashesApi, CarWashesApi>();
            services.AddScoped<ICarWashAdministratorsApi, CarWashAdministratorsApi>();
            services.AddScoped<IPostsApi, PostsApi>();
            services.AddScoped<IUpdatePostSoftwareApi, UpdatePostSoftwareApi>();
            services.AddScoped<ICustomersApi, CustomersApi>();
            services.AddScoped<ICustomersSessionsApi, CustomersSessionsApi>();
            services.AddScoped<IBalanceRefillsApi, BalanceRefillsApi>();
            services.AddScoped<IPurchasesApi, PurchasesApi>();
            services.AddScoped<IEncashEventsApi, EncashEventsApi>();
            services.AddScoped<ILoyaltyGroupsApi, LoyaltyGroupsApi>();
            services.AddScoped<IDailyDiscountProgramsApi, DailyDiscountProgramsApi>();
            services.AddScoped<IDailyBonuseProgramsApi, DailyBonuseProgramsApi>();
            services.AddScoped<IUsersApi, UsersApi>();
            services.AddScoped<ITelegramMiniAppApi, TelegramMiniAppApi>();
            return services;
        }
    }
}
