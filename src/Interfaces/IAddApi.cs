/*
 * Contract for creating an entity from a command and getting back its DTO.
 */
using System.Threading.Tasks;

namespace BeldeBex.Client.Interfaces;

public interface IAddApi<TDto, in TAdd>
{
    Task<TDto> Create(TAdd command);
}
