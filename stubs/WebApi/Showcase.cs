// Stand-in for the game's web API: the cross-promotion showcase, read from showcase.json beside it (a made-up studio's products).
using System.Text.Json.Nodes;

namespace WebApi
{
    public class Showcase
    {
        private readonly JsonArray m_Products;

        public Showcase(string path)
        {
            m_Products = JsonNode.Parse(File.ReadAllText(path))["products"].AsArray();
        }

        public List<JsonObject> For(string platform)
        {
            return m_Products.Select(p => p.AsObject()).Where(p => p["platforms"].AsArray().Any(x => (string)x == platform)).ToList();
        }

        // A product as the client reads it: texts in the asked language (else English), media under this server, a tile no wider than the grid.
        public JsonObject Product(JsonObject p, string lang, string media, int nbcol)
        {
            JsonObject tile = p["tile"].AsObject();
            int width = (int)tile["width"];
            return new JsonObject
            {
                ["id"] = (int)p["id"],
                ["name"] = (string)p["name"],
                ["description"] = (string)(p["description"][lang] ?? p["description"]["en"]),
                ["icon_url"] = media + (string)p["icon"],
                ["banner_url"] = p["banner_image"] == null ? null : media + (string)p["banner_image"],
                ["tile"] = new JsonObject { ["image_url"] = media + (string)tile["image"], ["width"] = nbcol > 0 ? Math.Min(width, nbcol) : width, ["height"] = (int)tile["height"] },
                ["images"] = new JsonArray(p["images"].AsArray().Select(i => (JsonNode)(media + (string)i)).ToArray()),
                ["videos"] = p["videos"].DeepClone(),
                ["awards"] = new JsonArray(p["awards"].AsArray().Select(a => (JsonNode)new JsonObject { ["name"] = (string)a["name"], ["image_url"] = media + (string)a["image"] }).ToArray()),
                ["shop_digital_url"] = (string)p["shop_digital_url"] ?? string.Empty,
                ["shop_physical_url"] = (string)p["shop_physical_url"] ?? string.Empty,
                ["status"] = (string)p["status"]
            };
        }
    }
}
