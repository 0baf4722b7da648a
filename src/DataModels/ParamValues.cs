using System.Collections.Generic;

namespace Delphin.DataModels
{
    /// <summary>
    /// Named values of a statement's parameters: each key is a parameter name as the SQL writes
    /// it (@NAME), each value what it is bound to. DataModel adds them all to its FbCommand.
    /// </summary>
    public class ParamValues : Dictionary<string, object>
    {
    }
}
