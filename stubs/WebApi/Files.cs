// Stand-in for the game's web servers of plain files: the online version file, avatars and showcase media (blank images), the probe page and the log upload.
using System.IO.Compression;

namespace WebApi
{
    public static class Files
    {
        public static void Map(WebApplication app, IConfigurationSection settings)
        {
            // Lost password: the page that the game opens in the browser.
            app.MapGet("/reset", () => Results.Text("Lost password"));
            app.MapGet("/", () => Results.Text("ok"));
            app.MapGet("/OnlineVersion.json", () => Results.Json(new { OnlineVersion = settings.GetValue<int>("OnlineVersion") }));
            app.MapGet("/images/avatars/{file}", (string file) => Image(file));
            app.MapGet("/avatars/{id}", (string id) => Image(id));
            app.MapGet("/showcase/media/{file}", (string file) => Image(file));
            app.MapPost("/logging", async (HttpRequest req) =>
            {
                string name = Path.GetFileName(req.Headers["X-File-Name"].ToString());
                if (string.IsNullOrEmpty(name))
                {
                    throw new ApiError(400, "invalid_request", "X-File-Name is missing", "API006");
                }
                string folder = Path.Combine(AppContext.BaseDirectory, "logs");
                Directory.CreateDirectory(folder);
                using (FileStream file = File.Create(Path.Combine(folder, name)))
                {
                    await req.Body.CopyToAsync(file);
                }
                app.Logger.LogInformation("Log file {Name} received", name);
                return Results.Text("ok");
            });
        }

        // A blank 16x16 grey PNG for any image name.
        private static IResult Image(string name)
        {
            return Results.Bytes(s_Png.Value, "image/png");
        }

        private static readonly Lazy<byte[]> s_Png = new Lazy<byte[]>(() =>
        {
            const int size = 16;
            byte[] raw = new byte[size * (1 + size * 3)];
            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] = i % (1 + size * 3) == 0 ? (byte)0 : (byte)0xA0;
            }
            MemoryStream idat = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true))
            {
                z.Write(raw);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, size, 0, 0, 0, size, 8, 2, 0, 0, 0 });
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        });

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(data.Length)));
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            crc ^= 0xFFFFFFFF;
            s.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(crc)));
        }
    }
}
