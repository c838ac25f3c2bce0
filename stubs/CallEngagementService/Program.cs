// Stand-in for the remote CallEngagement service, which can't be had here: serves
// CallEngagementStandIn code-first over gRPC, HTTP/2 on http://localhost:5090.
using CYVITIX.CallEngagement.Stub;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using ProtoBuf.Grpc.Server;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.ConfigureKestrel(kestrel => kestrel.ListenLocalhost(5090, listen => listen.Protocols = HttpProtocols.Http2));
builder.Services.AddCodeFirstGrpc();
builder.Services.AddSingleton<CallEngagementStandIn>();

var app = builder.Build();
app.MapGrpcService<CallEngagementStandIn>();
app.Run();
