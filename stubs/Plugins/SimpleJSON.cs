// Stand-in for the SimpleJSON plug-in: parsing hands on to System.Text.Json.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JsonNode _node;
        private JSONNode(JsonNode node) { _node = node; }

        public static JSONNode Parse(string json) => new JSONNode(JsonNode.Parse(json));
        public override string ToString() => _node?.ToJsonString() ?? "null";
    }

    public static class JSON
    {
        public static JSONNode Parse(string json) => JSONNode.Parse(json);
    }
}
