/*
 * Customer contract built from the shared get, add and update interfaces, plus a balance refill
 * command that returns a CustomerDto.
 */
using System.Threading.Tasks;
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Customers;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Services.Bl;

public interface ICustomersApi : IApi<CustomerDto, GetQuery, CreateCommand, UpdateCommand>,
    IGetApi<CustomerDto, GetQuery>, IAddApi<CustomerDto, CreateCommand>, IUpdateApi<CustomerDto, UpdateCommand>
{
    Task<CustomerDto> RefillBalance(RefillCommand command);
}
