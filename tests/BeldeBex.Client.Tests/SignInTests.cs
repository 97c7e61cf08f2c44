/*
 * Covers signing in and how the client handles its token and failed requests. The token is stored
 * as JSON under the auth service's key. An expired token is refreshed before a page loads, or the
 * user is sent to the login page when refresh fails. API errors become toasts or a redirect, and
 * the last test checks that the loading overlay stays while a request is pending.
 */
using System.Text.Json;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Pages;
using BeldeBex.Client.Pages.Organization.Companies;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Auth;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
using Companies = BeldeBex.Common.CQRS.Companies;

namespace BeldeBex.Client.Tests;

public class SignInTests : AppTest
{
    /// <summary>
    /// Returns right after submitting, so callers wait for the outcome themselves; the first form
    /// input is the user name and the second the password.
    /// </summary>
    private IRenderedComponent<Layout.MainLayout> SubmitLogin(string password)
    {
        var page = RenderPage<Login>("/login");
        var inputs = page.FindAll("form input");
        inputs[0].Change("admin");
        inputs[1].Change(password);
        page.Find("form").Submit();
        return page;
    }

    [Fact]
    public void RightPasswordStoresTheTokenAndLeavesTheLoginPage()
    {
        var page = SubmitLogin("admin123");

        page.WaitForAssertion(() => Assert.Equal("http://localhost/", Navigation.Uri));
        // The stored value is the TokenDto as JSON, with the signed-in user inside.
        Assert.Equal("admin", JsonSerializer.Deserialize<TokenDto>(Storage.Items[AuthService.JwtKey])!.User.UserName);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        var page = SubmitLogin("wrong");

        page.WaitForAssertion(() => Assert.Contains("Неверный логин/пароль", page.Markup));
        // A refused login leaves no token behind.
        Assert.False(Storage.Items.ContainsKey(AuthService.JwtKey));
    }

    private void ExpireStoredToken(Guid? refreshTokenId = null)
    {
        // Needs a token already stored, so it is called after SignIn; a missing key throws.
        var token = JsonSerializer.Deserialize<TokenDto>(Storage.Items[AuthService.JwtKey])!;
        token.Expires = DateTime.Now.AddMinutes(-1);
        // With no argument the refresh id is kept, so refreshing can still succeed; a new random
        // id is one the server does not know.
        token.RefreshTokenId = refreshTokenId ?? token.RefreshTokenId;
        Storage.Items[AuthService.JwtKey] = JsonSerializer.Serialize(token);
    }

    [Fact]
    public async Task ExpiredTokenIsRefreshedBeforeThePageLoads()
    {
        await SignIn();
        // The token text from before expiry, which a refreshed token must differ from.
        var expired = Storage.Items[AuthService.JwtKey];
        ExpireStoredToken();

        var page = RenderPage<CompaniesPage>("/CompaniesPage");

        page.WaitForAssertion(() => Assert.Contains("Чистый берег", page.Markup));
        Assert.NotEqual(expired, Storage.Items[AuthService.JwtKey]);
        // The refreshed token's expiry lies in the future.
        Assert.True(JsonSerializer.Deserialize<TokenDto>(Storage.Items[AuthService.JwtKey])!.Expires > DateTime.Now);
    }

    [Fact]
    public async Task TokenThatCannotBeRefreshedSendsToTheLoginPage()
    {
        await SignIn();
        ExpireStoredToken(Guid.NewGuid());

        var page = RenderPage<CompaniesPage>("/CompaniesPage");

        // A failed refresh ends on the login page before the company list renders.
        page.WaitForAssertion(() => Assert.EndsWith("/login", Navigation.Uri));
        Assert.DoesNotContain("Чистый берег", page.Markup);
    }

    [Fact]
    public async Task ValidationErrorsAreShownPerField()
    {
        await SignIn();
        var jwt = (await Services.GetRequiredService<IAuthService>().GetJwt())!.Jwt;

        // An empty command fails validation on both required fields.
        var result = await Services.GetRequiredService<IWebApiClient>().Post<CompanyDto>(new Companies.CreateCommand(), "/api/v1/Companies", jwt);

        // Null on failure, and each field's error becomes its own toast headed by the field name.
        Assert.Null(result);
        Assert.Contains(Toasts, t => t.StartsWith("CompanyName: Укажите название [00-"));
        Assert.Contains(Toasts, t => t.StartsWith("Address: Укажите адрес [00-"));
    }

    [Fact]
    public async Task UnauthorizedAnswerSendsToTheLoginPage()
    {
        // No sign-in here, so the made-up token draws an unauthorized answer.
        var result = await Services.GetRequiredService<IWebApiClient>().GetCollection<CompanyDto>("/api/v1/Companies", "not-a-token");

        Assert.Empty(result.Items);
        // That answer redirects with authFalse=true and yields an empty collection instead of a
        // toast.
        Assert.EndsWith("/login?authFalse=true", Navigation.Uri);
        Assert.Empty(Toasts);
    }

    [Fact]
    public async Task OtherFailureShowsItsCodeAndDetail()
    {
        await SignIn();
        var jwt = (await Services.GetRequiredService<IAuthService>().GetJwt())!.Jwt;

        // A random id matches no company, so the server answers 404.
        var deleted = await Services.GetRequiredService<IWebApiClient>().Delete(new { id = Guid.NewGuid() }, "/api/v1/Companies", jwt);

        Assert.False(deleted);
        Assert.Contains(Toasts, t => t.StartsWith("Code: 404, Error: Запись не найдена, traceId [00-"));
    }

    [Fact]
    public async Task SpinnerShowsWhileARequestRuns()
    {
        var layout = RenderPage<Home>("/");
        // Holds the request open until the test completes it.
        var request = new TaskCompletionSource();

        var load = Services.GetRequiredService<ISpinnerService>().Load(() => request.Task);
        layout.WaitForAssertion(() => Assert.NotEmpty(layout.FindAll(".spinner-overlay")));
        // The request must complete before Load is awaited, or the await would never finish.
        request.SetResult();
        await load;

        // The overlay is removed once the request has finished.
        layout.WaitForAssertion(() => Assert.Empty(layout.FindAll(".spinner-overlay")));
    }
}
