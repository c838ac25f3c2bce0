// The host's part, which the API gateway does for this module: its controller, its registration,
// the caller's request data and JwtBearer authentication.
using CYVITIX.CallEngagement.Contract;
using CYVITIX.Service.Base.Services.Context;
using ServiceRegister;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers().AddApplicationPart(typeof(CallEngagementModule).Assembly);
builder.Services.RegisterModule<CallEngagementModule>();
builder.Services.AddHttpContextAccessor();
builder.Services.AddSingleton<IRequestData, RequestData>();
builder.Services.AddAuthentication().AddJwtBearer();

var app = builder.Build();
app.MapControllers();
app.Run();

public partial class Program;
