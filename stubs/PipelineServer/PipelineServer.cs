// Stand-in for the AI image pipeline and the sprite store server, which cannot run here. The
// pipeline answers with plain PNGs coloured from the prompt; the store keeps sprites in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StbImageWriteSharp;

public class PipelineServer
{
    private readonly HttpListener _listener = new();
    private readonly List<string> _sprites = new();

    // The last image request, for tests.
    public string LastImagePath { get; private set; }
    public JObject LastImageRequest { get; private set; }

    public PipelineServer(string prefix = "http://localhost:5057/")
    {
        _listener.Prefixes.Add(prefix);
    }

    public void Start()
    {
        _listener.Start();
        _ = Serve();
    }

    public void Stop()
    {
        _listener.Close();
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string path = context.Request.Url.AbsolutePath.Trim('/');
            string answer = path switch
            {
                "model" or "colourshift" => Images(LastImageRequest = JObject.Parse(body), (LastImagePath = path) == "colourshift"),
                "description" => Description(JObject.Parse(body)),
                "sprites" => JsonConvert.SerializeObject(new { id = Save(body) }),
                _ => path.StartsWith("sprites/") && int.TryParse(path[8..], out int id) && id >= 1 && id <= _sprites.Count ? _sprites[id - 1] : null
            };
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.ContentType = "application/json";
            byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "{}");
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }
    }

    /// <summary>
    /// Two PNGs of the first requested size, each one colour made from the prompt and its index.
    /// </summary>
    private static string Images(JObject request, bool colourShift)
    {
        string prompt = (string)request["prompt"];
        int width = (int)request["sizes"][0]["Item1"], height = (int)request["sizes"][0]["Item2"];
        int seed = prompt.Sum(c => c) + (colourShift ? 128 : 0);
        var images = new string[2];
        for (int i = 0; i < images.Length; i++)
        {
            byte[] colour = { (byte)(seed + 60 * i), (byte)(seed * 7), (byte)(seed * 13 + 90 * i), 255 };
            byte[] pixels = new byte[width * height * 4];
            for (int p = 0; p < pixels.Length; p++) pixels[p] = colour[p % 4];
            var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlueAlpha, png);
            images[i] = Convert.ToBase64String(png.ToArray());
        }
        return JsonConvert.SerializeObject(new { images, prompt });
    }

    private static string Description(JObject request)
    {
        return JsonConvert.SerializeObject(new { description = $"A {request["type"]} named {request["name"]}, drawn as {request["prompt"]}." });
    }

    private int Save(string sprite)
    {
        _sprites.Add(sprite);
        return _sprites.Count;
    }
}
