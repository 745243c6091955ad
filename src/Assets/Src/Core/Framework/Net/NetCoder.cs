using UnityEngine;

namespace Assets.Src.Core.Framework.Net
{
    /// <summary>
    /// A message of the server link: a request or its reply shares the request's ID; a push has ID 0.
    /// </summary>
    public class NetMessage
    {
        public int ID;
        public string Type;
        public string Data;
    }

    public interface NetEncoder
    {
        string Encode(int id, string type, object data);
    }

    public interface NetDecoder
    {
        NetMessage Decode(string line);
    }

    /// <summary>
    /// One line a message: the ID, the type and the data as JSON, separated by spaces.
    /// </summary>
    public class NetCoder : NetEncoder, NetDecoder
    {
        public string Encode(int id, string type, object data)
        {
            return "{0} {1} {2}".Formatx(id, type, data.IsNull() ? "{}" : JsonUtility.ToJson(data));
        }

        public NetMessage Decode(string line)
        {
            var parts = line.Split(new[] { ' ' }, 3);
            return new NetMessage { ID = int.Parse(parts[0]), Type = parts[1], Data = parts[2] };
        }
    }
}
