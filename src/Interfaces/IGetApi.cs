/*
 * Read contract for one query type, returning paged collections of either TDto or a type the
 * caller chooses.
 */
using System.Threading.Tasks;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Interfaces;

public interface IGetApi<TDto, in TGet>
{
    Task<PageableCollection<TDto>> Get(TGet query);
    Task<PageableCollection<TResultMappedDto>> GetMapped<TResultMappedDto>(TGet query);
}
