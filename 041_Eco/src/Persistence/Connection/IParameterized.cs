/*
 * Parameter access by name for a command, with a call that clears all parameters.
 */
using System.Data;

namespace Eco.Persistence.Connection
{
    public interface IParameterized
    {
        void ClearParams();
        IDataParameter ParamByName(string value);
    }
}
