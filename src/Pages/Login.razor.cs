/*
 * Runs the login page. On a valid form submit it signs in through the auth service and shows an
 * error text when that returns null. On success it navigates to the `returnUrl` query value, but
 * only if that value resolves inside the app's base URI. Two click handlers switch a registration
 * flag and re-render.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Extensions;
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Auth;

namespace BeldeBex.Client.Pages
{
    [Route("/login")]
    public partial class Login
    {
        public SignInCommand Command { get; set; } = new();
        public string Error { get; set; }
        public bool IsRegistration { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }
        [Inject] IAuthService AuthService { get; set; }

        protected override void OnInitialized()
        {
        }

        public async void HandleValidSubmit()
        {
            Error = "";
            // A missing `returnUrl` becomes "". That resolves to the base URI itself, so it is
            // kept, and `NavigateTo("")` lands on the app root.
            var returnUrl = LocalReturnUrl(NavigationManager.QueryString("returnUrl") ?? "");
            
            var signInResult = await AuthService.SignIn(Command.UserName, Command.Password);
            if (signInResult is null)
            {
                Error = "Неверный логин/пароль";
                // Re-renders explicitly so the error text set after the await appears on screen.
                StateHasChanged();
                return;
            }
            NavigationManager.NavigateTo(returnUrl);
        }

        private string LocalReturnUrl(string returnUrl)
        {
            var baseUri = new Uri(NavigationManager.BaseUri);
            if (Uri.TryCreate(baseUri, returnUrl, out var target) && baseUri.IsBaseOf(target))
            {
                return returnUrl;
            }
            return "";
        }

        public void RegistrationClick()
        {
            IsRegistration = true;
            StateHasChanged();
        }

        public void BackClick()
        {
            IsRegistration = false;
            StateHasChanged();
        }
    }
}
