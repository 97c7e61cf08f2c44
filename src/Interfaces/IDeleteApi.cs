/*
 * IDeleteApi declares only Update. IUpdateApi pairs Update with a delete by Guid that returns a
 * success flag.
 */
using System;
using System.Threading.Tasks;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Interfaces;

public interface IDeleteApi<TDto, in TUpdate>
{
    Task<TDto> Update(TUpdate command);
}

public interface IUpdateApi<TDto, in TUpdate>
{
    Task<TDto> Update(TUpdate command);
    Task<bool> Delete(Guid id);
}
