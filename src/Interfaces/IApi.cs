namespace BeldeBex.Client.Interfaces;

/// <summary>
/// Read, create, update and delete for one entity type: what the CRUD table pages and their dialogs need.
/// </summary>
public interface IApi<TDto, in TGet, in TAdd, in TUpdate> : IGetApi<TDto, TGet>, IAddApi<TDto, TAdd>, IUpdateApi<TDto, TUpdate>
{
}
