/*
 * Declares an asynchronous generic Get that takes one value of any type.
 */
using System.Threading.Tasks;

namespace NorviRen.Turnkey.ClientCSharp;

public interface IHttpService {
    Task Get<T>(T v);
}
