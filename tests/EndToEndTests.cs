using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;
using CYVITIX.CallEngagement.Stub;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using ProtoBuf.Grpc.Server;
using Xunit;

namespace CYVITIX.CallEngagement.Contract.Tests;

/// <summary>
/// The example host as it joins the module, against the stand-in service on a loopback port.
/// </summary>
public class EndToEndTests : IAsyncLifetime
{
    /// <summary>
    /// Used as both issuer and audience of the minted tokens, and as the valid issuer, valid
    /// audience and key issuer in the host's configuration, so the token checks pass only while
    /// these stay equal.
    /// </summary>
    private const string Issuer = "tests";
    /// <summary>
    /// Matches the Services:{name} key form that DiscoverableService reads on every call;
    /// DiscoveryFollowsTheAddressWithoutRestart rewrites this entry at run time.
    /// </summary>
    private const string AddressKey = "Services:CYVITIX.CallEngagement";
    /// <summary>
    /// Static, so one key serves the whole run; 32 bytes gives the 256-bit key used here with
    /// HMAC-SHA256, and it reaches the host as Base64 in the SigningKeys entry.
    /// </summary>
    private static readonly byte[] SigningKey = RandomNumberGenerator.GetBytes(32);

    private WebApplication _service = null!;
    private WebApplicationFactory<Program> _host = null!;

    public async Task InitializeAsync()
    {
        var builder = WebApplication.CreateBuilder();
        // Port 0 lets the OS choose a free port; only HTTP/2 is offered, since gRPC over plain
        // HTTP needs it without protocol negotiation.
        builder.WebHost.ConfigureKestrel(kestrel =>
            kestrel.Listen(IPAddress.Loopback, 0, listen => listen.Protocols = HttpProtocols.Http2));
        builder.Services.AddCodeFirstGrpc();
        builder.Services.AddSingleton<CallEngagementStandIn>();
        _service = builder.Build();
        _service.MapGrpcService<CallEngagementStandIn>();
        // Must have started before the host is configured, because only then does Urls hold the
        // bound address with its real port.
        await _service.StartAsync();

        // The in-memory source is added after the host's own sources, so its keys win; the
        // Authentication:Schemes:Bearer section is where AddJwtBearer() reads its options from.
        _host = new WebApplicationFactory<Program>().WithWebHostBuilder(web => web
            .UseEnvironment("Testing")
            .ConfigureAppConfiguration((_, configuration) => configuration.AddInMemoryCollection(new Dictionary<string, string?>
            {
                [AddressKey] = _service.Urls.First(),
                ["Authentication:Schemes:Bearer:ValidIssuer"] = Issuer,
                ["Authentication:Schemes:Bearer:ValidAudiences:0"] = Issuer,
                ["Authentication:Schemes:Bearer:SigningKeys:0:Issuer"] = Issuer,
                ["Authentication:Schemes:Bearer:SigningKeys:0:Value"] = Convert.ToBase64String(SigningKey),
            })));
    }

    public async Task DisposeAsync()
    {
        // The host goes first, as its cached gRPC clients point at the service.
        await _host.DisposeAsync();
        await _service.DisposeAsync();
    }

    [Fact]
    public async Task GetBeforeGenerateAnswersNotAvailable()
    {
        var (status, body) = await PostAsync("getCallEngagement", new { callId = "call-1" });

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.False(body.GetProperty("isError").GetBoolean());
        Assert.Equal("call-1", body.GetProperty("data").GetProperty("callId").GetString());
        Assert.False(body.GetProperty("data").GetProperty("available").GetBoolean());
        Assert.Equal("not_available", body.GetProperty("data").GetProperty("status").GetString());
    }

    [Fact]
    public async Task GenerateThenGetAnswersAvailable()
    {
        var (status, first) = await PostAsync("generateCallEngagement", new { callId = "call-2", redoAi = false });
        var (_, second) = await PostAsync("generateCallEngagement", new { callId = "call-2", redoAi = true });
        var (_, read) = await PostAsync("getCallEngagement", new { callId = "call-2", includeDetails = true });

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("completed", first.GetProperty("data").GetProperty("status").GetString());
        Assert.False(first.GetProperty("data").GetProperty("replaces").GetBoolean());
        Assert.True(second.GetProperty("data").GetProperty("replaces").GetBoolean());
        Assert.True(read.GetProperty("data").GetProperty("available").GetBoolean());
        Assert.Equal("completed", read.GetProperty("data").GetProperty("status").GetString());
        Assert.Equal(JsonValueKind.Object, read.GetProperty("data").GetProperty("details").ValueKind);
    }

    [Theory]
    [InlineData("getCallEngagement")]
    [InlineData("generateCallEngagement")]
    public async Task ServiceErrorAnswersBadRequest(string action)
    {
        var (status, body) = await PostAsync(action, new { callId = "" });

        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Equal("CallId is required", body.GetProperty("message").GetString());
    }

    [Fact]
    public async Task NoTokenAnswersUnauthorized()
    {
        // A bare client sends no bearer token; PostAsync is not used because the 401 answer has no
        // JSON body for it to parse.
        var response = await _host.CreateClient().PostAsJsonAsync("/api/CallEngagement/getCallEngagement", new { callId = "call-3" });

        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
    }

    [Fact]
    public async Task DiscoveryFollowsTheAddressWithoutRestart()
    {
        // The host's configuration can be written at run time, and discovery reads the address
        // afresh on each request, so each change shows on the next call.
        var configuration = _host.Services.GetRequiredService<IConfiguration>();
        var address = configuration[AddressKey];

        // An empty address makes discovery return null, which the host answers with 503.
        configuration[AddressKey] = "";
        var (missing, body) = await PostAsync("getCallEngagement", new { callId = "call-4" });
        configuration[AddressKey] = address;
        var (found, _) = await PostAsync("getCallEngagement", new { callId = "call-4" });
        configuration[AddressKey] = "";
        var (gone, _) = await PostAsync("generateCallEngagement", new { callId = "call-4" });

        Assert.Equal(HttpStatusCode.ServiceUnavailable, missing);
        // The 503 body names the contract interface, not the name used in the configuration key.
        Assert.Equal("ICallEngagementService", body.GetProperty("serviceName").GetString());
        Assert.Equal(HttpStatusCode.OK, found);
        Assert.Equal(HttpStatusCode.ServiceUnavailable, gone);
    }

    private async Task<(HttpStatusCode Status, JsonElement Body)> PostAsync(string action, object request)
    {
        var client = _host.CreateClient();
        // A fresh client and token for each request; the token carries just issuer, audience and
        // signature, which is what the host's configuration checks.
        client.DefaultRequestHeaders.Authorization = new("Bearer", new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Issuer = Issuer,
            Audience = Issuer,
            SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(SigningKey), SecurityAlgorithms.HmacSha256),
        }));
        var response = await client.PostAsJsonAsync($"/api/CallEngagement/{action}", request);
        // ReadFromJsonAsync throws on a body that is not JSON, so only calls expected to return a
        // JSON body go through here.
        return (response.StatusCode, await response.Content.ReadFromJsonAsync<JsonElement>());
    }
}
