/*
 * Generic client contract for one entity type: paged reads, mapped reads, create, update and
 * delete by Guid. Its constraints tie the DTO, query and commands to shared base types.
 */
using System;
using System.Threading.Tasks;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Interfaces;

public interface IApiClient<TDto, in TQuery, in TAddCommand, in TUpdateCommand>
    where TDto : IEntityDto
    where TQuery : GetCollectionQueryBase
    where TAddCommand : AddEntityCommandBase
    where TUpdateCommand : UpdateEntityCommandBase
{
    Task<PageableCollection<TDto>> Get(TQuery query);
    /// <summary>
    /// Takes the same query as Get, but the caller chooses the item type of the returned page.
    /// </summary>
    Task<PageableCollection<TResultMappedDto>> GetMapped<TResultMappedDto>(TQuery query);
    Task<bool> Delete(Guid id);
    Task<TDto> Create(TAddCommand command);
    Task<TDto> Update(TUpdateCommand command);
}
