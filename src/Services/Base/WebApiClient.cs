/*
 * Sends HTTP requests through `HttpClient` extension helpers with a bearer token and deserializes
 * successful responses. Failures become on-screen messages instead of exceptions. Every public
 * method catches exceptions and returns default, false or an empty collection, so callers spot
 * failure only through those values. Non-success responses are read as problem details and
 * dispatched by status code. A 400 shows one message per validation field, 403 and 500 show fixed
 * texts, 401 navigates to login, and any other code shows its status and detail. Messages carry
 * the trace id where one exists.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Extensions;

namespace BeldeBex.Client.Services.Base
{
    public class WebApiClient : IWebApiClient
    {
        private readonly IMessagePresenter _messagePresenter;
        private readonly HttpClient _client;
        private readonly NavigationManager _navigation;

        public WebApiClient(IMessagePresenter messagePresenter,
            ISpinnerService spinnerService,
            HttpClient client,
            NavigationManager navigation)
        {
            _messagePresenter = messagePresenter;
            _client = client;
            _navigation = navigation;
        }

        public async Task<T> Get<T>(string uri, object query, string jwt)
        {
            // `ToQueryString` turns the query object's values into a query string on `uri` before
            // the plain overload sends it.
            return await Get<T>(query.ToQueryString(uri), jwt);
        }

        public async Task<T> Get<T>(string uri, string jwt)
        {
            try
            {
                var response = await _client.ApiGet(uri, jwt);
                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadFromJsonAsync<T>();
                }
                // After the error is shown, control falls through to return default.
                await HandleUnsuccessResponse(response);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return default;
        }

        public async Task<PageableCollection<T>> GetCollection<T>(string uri, object query, string jwt)
        {
            return await GetCollection<T>(query.ToQueryString(uri), jwt);
        }

        public async Task<PageableCollection<T>> GetCollection<T>(string uri, string jwt)
        {
            try
            {
                var response = await _client.ApiGet(uri, jwt);
                if (response.IsSuccessStatusCode)
                {
                    // Reads a page of items. Both failure paths below return the shared empty
                    // collection instead of null.
                    return await response.Content.ReadAs<PageableCollection<T>>();
                }
                await HandleUnsuccessResponse(response);
                return PageableCollection<T>.Empty;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                return PageableCollection<T>.Empty;
            }
        }

        /// <summary>
        /// The empty default `jwt` allows calls made before sign-in, such as the sign-in and
        /// refresh posts.
        /// </summary>
        public async Task<T> Post<T>(object content, string uri, string jwt = "")
        {
            try
            {
                var response = await _client.ApiPost(content, uri, jwt);
                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAs<T>();
                }
                await HandleUnsuccessResponse(response);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return default;
        }

        /// <summary>
        /// Only the status matters here; the response body is not read.
        /// </summary>
        public async Task<bool> Post(object content, string uri, string jwt = "")
        {
            try
            {
                var response = await _client.ApiPost(content, uri, jwt);
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
                await HandleUnsuccessResponse(response);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return false;
        }

        public async Task<T> Put<T>(object content, string uri, string jwt)
        {
            try
            {
                var response = await _client.ApiPut(content, uri, jwt);
                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAs<T>();
                }
                await HandleUnsuccessResponse(response);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return default;
        }

        public async Task<T> Patch<T>(object content, string uri, string jwt)
        {
            try
            {
                var response = await _client.ApiPatch(content, uri, jwt);
                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAs<T>();
                }
                await HandleUnsuccessResponse(response);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return default;
        }

        public async Task<bool> Delete(object content, string uri, string jwt)
        {
            try
            {
                var response = await _client.ApiDelete(content, uri, jwt);
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
                await HandleUnsuccessResponse(response);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return false;
        }

        /// <summary>
        /// Logs the full exception to the console and shows only its message to the user.
        /// </summary>
        private void HandleException(Exception e)
        {
            Console.WriteLine(e);
            _messagePresenter.ShowError(e.Message, "Send request error.");
        }

        /// <summary>
        /// Called inside each public method's try block. If the body is not valid JSON,
        /// `ReadFromJsonAsync` throws, and that method's catch reports it through
        /// `HandleException`.
        /// </summary>
        protected async Task HandleUnsuccessResponse(HttpResponseMessage response)
        {
            var problemDetails = await response.Content.ReadFromJsonAsync<ProblemDetailsDto>();
            if (problemDetails == null)
            {
                _messagePresenter.ShowError("Problem details parsing error", "Error");
                return;
            }

            switch (response.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    ShowValidationErrors(problemDetails.Extensions, problemDetails.TraceId);
                    break;
                case HttpStatusCode.Forbidden:
                    ShowForbiddenError(problemDetails.TraceId);
                    break;
                case HttpStatusCode.InternalServerError:
                    ShowServerError(problemDetails.TraceId);
                    break;
                case HttpStatusCode.Unauthorized:
                    // Adds `authFalse=true` to the login URL. No message is shown for 401.
                    _navigation.NavigateTo($"login?authFalse=true");
                    break;
                default:
                    // The literal ends with "traceId" before `AppendTraceId` adds the value.
                    var problem = $"Code: {problemDetails.Status}, Error: {problemDetails.Detail}, traceId".AppendTraceId(problemDetails.TraceId);
                    _messagePresenter.ShowError(problem, "Error");
                    break;
            }
        }

        private void ShowServerError(string traceId)
        {
            var msg = "Что-то сломалось. Попробуйте позже.".AppendTraceId(traceId);
            _messagePresenter.ShowError(msg, "Error");
        }

        private void ShowForbiddenError(string traceId)
        {
            var msg = "Доступ запрещен.".AppendTraceId(traceId);
            _messagePresenter.ShowError(msg, "Error");
        }

        private void ShowValidationErrors(IDictionary<string, object> extensions, string traceId)
        {
            // Only the "errors" entry of the extensions is used. Any other keys are ignored.
            foreach (var (key, value) in extensions)
            {
                if (key != "errors")
                {
                    continue;
                }

                var errors = DeserializeError(value);
                if (errors != null)
                {
                    foreach (var (errName, error) in errors)
                    {
                        // For example, an errors value of `{"UserName": ["required", "too
                        // short"]}` shows "UserName: required, too short" with the trace id
                        // appended.
                        var errMessage = CreateMessage(errName, error, traceId);
                        _messagePresenter.ShowError(errMessage, "Validation error");
                    }
                }
            }
        }

        private string CreateMessage(string errName, string[] errors, string traceId)
        {
            var err = $"{errName}: {string.Join(", ", errors)}";
            return err.AppendTraceId(traceId);
        }

        Dictionary<string, string[]> DeserializeError(object error)
        {

            // A JsonElement value is deserialized as a map from field name to message array.
            var element = error is JsonElement ? (JsonElement)error : default;
            return JsonSerializer.Deserialize<Dictionary<string, string[]>>(element);
        }

    }
}
