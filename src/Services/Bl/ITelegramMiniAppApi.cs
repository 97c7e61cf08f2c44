/*
 * Telegram mini app calls to check a balance and start a wash, each with its own result type.
 */
using System.Threading.Tasks;
using BeldeBex.Common.CQRS.Telegram;

namespace BeldeBex.Client.Services.Bl;

public interface ITelegramMiniAppApi
{
    Task<CheckBalanceCommandResult> CheckBalance(CheckBalanceCommand command);
    Task<StartWashCommandResult> StartWash(StartWashCommand command);
}
