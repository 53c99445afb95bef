// Stand-in for the game's web API: start on 127.0.0.1 over HTTPS with the certificate shipped beside it, error replies.
using System.Security.Cryptography.X509Certificates;
using WebApi;

WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
IConfigurationSection settings = builder.Configuration.GetSection("WebApi");
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("https://127.0.0.1:" + (Environment.GetEnvironmentVariable("WEBAPI_PORT") ?? "5443"),
        "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("WEBFILES_PORT") ?? "5080"));
}
X509Certificate2 certificate = X509CertificateLoader.LoadPkcs12FromFile(
    Path.Combine(AppContext.BaseDirectory, settings["Certificate"]), settings["CertificatePassword"]);
builder.WebHost.ConfigureKestrel(k => k.ConfigureHttpsDefaults(h => h.ServerCertificate = certificate));
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);

WebApplication app = builder.Build();
app.Use(async (context, next) =>
{
    await next();
    app.Logger.LogInformation("{Method} {Path}{Query} -> {Status}", context.Request.Method, context.Request.Path, context.Request.QueryString, context.Response.StatusCode);
});

app.Use(async (context, next) =>
{
    try
    {
        await next();
    }
    catch (ApiError error)
    {
        await error.Reply().ExecuteAsync(context);
    }
});
Store store = new Store();
Files.Map(app, settings);
Api.Map(app, store, settings, new Showcase(Path.Combine(AppContext.BaseDirectory, "showcase.json")));
app.Run();
