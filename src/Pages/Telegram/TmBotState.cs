/*
 * Stages of a Telegram refill flow, ending in success or error.
 */
namespace BeldeBex.Client.Pages.Telegram;

public enum TmBotState
{
    WaitPostCode,
    WaitRefillAccept,
    SuccessRefill,
    ErrorRefill
}
