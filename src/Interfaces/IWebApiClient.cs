/*
 * Request helpers named after HTTP verbs. Each takes a URI and a JWT, and collection reads wrap
 * their items in PageableCollection.
 */
using System.Threading.Tasks;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Interfaces;

public interface IWebApiClient
{
    Task<T> Get<T>(string uri, string jwt);
    Task<PageableCollection<T>> GetCollection<T>(string uri, string jwt);
    /// <summary>
    /// The jwt argument is optional on these overloads, but the first Get and GetCollection
    /// overloads require it.
    /// </summary>
    Task<T> Post<T>(object content, string uri, string jwt = "");
    /// <summary>
    /// This Post overload returns only a bool, where the generic Post returns a T.
    /// </summary>
    Task<bool> Post(object content, string uri, string jwt = "");
    Task<T> Put<T>(object content, string uri, string jwt = "");
    Task<T> Patch<T>(object content, string uri, string jwt = "");
    Task<bool> Delete(object content, string uri, string jwt = "");
    Task<T> Get<T>(string uri, object query, string jwt = "");
    Task<PageableCollection<T>> GetCollection<T>(string uri, object query, string jwt = "");
}
