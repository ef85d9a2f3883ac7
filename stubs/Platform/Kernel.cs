// Stand-in for the platform's kernel types (context, results, JSON, ORM, resources) that src/
// imports; not the real platform. Only the members that src/ and the stand-in server use.
using System.Collections.Generic;

namespace Kingdee.BOS
{
    /// <summary>
    /// The caller's context: the data centre it works in.
    /// </summary>
    public class Context
    {
        public string DBId { get; set; }

        /// <summary>
        /// Product category of a data centre.
        /// </summary>
        public enum DataBaseCategory
        {
            Normal,
            Cloud
        }
    }
}

namespace Kingdee.BOS.BusinessEntity
{
    /// <summary>
    /// Outcome of a service call.
    /// </summary>
    public class ResultInfo
    {
        public bool Successful { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// Outcome of a service call with a value.
    /// </summary>
    public class ResultInfo<T> : ResultInfo
    {
        public ResultInfo()
        {
        }

        public ResultInfo(string message, T value, bool successful)
        {
            Message = message;
            Value = value;
            Successful = successful;
        }

        public T Value { get; set; }
    }
}

namespace Kingdee.BOS.JSON
{
    /// <summary>
    /// A JSON object: property name to value.
    /// </summary>
    public class JSONObject : Dictionary<string, object>
    {
    }

    /// <summary>
    /// A JSON array.
    /// </summary>
    public class JSONArray : List<object>
    {
    }
}

namespace Kingdee.BOS.Orm.DataEntity
{
    /// <summary>
    /// One row of data: field name to value.
    /// </summary>
    public class DynamicObject : Dictionary<string, object>
    {
    }

    /// <summary>
    /// Rows of data.
    /// </summary>
    public class DynamicObjectCollection : List<DynamicObject>
    {
    }
}

namespace Kingdee.BOS.Resource
{
    /// <summary>
    /// Sub-systems that own resource strings.
    /// </summary>
    public enum SubSystemType
    {
        INS
    }

    /// <summary>
    /// Resource strings. The stand-in holds no resources and answers the default text it is given.
    /// </summary>
    public static class ResManager
    {
        public static string LoadKDString(string defaultText, string id, SubSystemType subSystem)
        {
            return defaultText;
        }
    }
}

namespace Kingdee.BOS.Orm.Metadata.DataEntity
{
    /// <summary>
    /// Metadata of a row type. src/ names no member; MachineKeyServiceHelper imports the namespace.
    /// </summary>
    public class DynamicObjectType
    {
    }
}
