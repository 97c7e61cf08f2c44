/*
 * Posts Telegram mini-app commands to two fixed endpoints without a JWT, since `jwt` falls back to
 * empty. Each returns the parsed result, or null when the request fails.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Telegram;

namespace BeldeBex.Client.Services.Bl
{
    public class TelegramMiniAppApi : ITelegramMiniAppApi
    {
        private readonly IWebApiClient _client;

        public TelegramMiniAppApi(IWebApiClient client)
        {
            _client = client;
        }
        public async Task<CheckBalanceCommandResult?> CheckBalance(CheckBalanceCommand command)
        {
            return await _client.Post<CheckBalanceCommandResult>(command, "/api/v1/TelegramMiniApp/CheckBalance");
        }

        public async Task<StartWashCommandResult?> StartWash(StartWashCommand command)
        {
            return await _client.Post<StartWashCommandResult>(command, "/api/v1/TelegramMiniApp/StartWash");
        }
    }
}
