// Stand-in for the game's HTTP server, which cannot be had here. It answers every path SeverAPI.cs
// posts to, keeps each player in memory and computes each answer from the request and that state.
// Static tables (mining levels, SystemConstant values, rules) come from tables.json beside it.
// Start: dotnet run --project stubs/GameServer -- --urls http://127.0.0.1:5080
using System.Text.Encodings.Web;
using System.Text.Json;
using StandInServer;

// Builds an ASP.NET Core app whose single handler answers every request: it reads form fields,
// then, holding a lock on the shared World, rejects non-POST methods, sends the four login,
// service and refresh paths to World directly, and for paths in the route table resolves the
// Authorization header to a player. Failures travel inside the JSON reply with codes such as 401
// or 404, while the HTTP status stays 200.
GameServerHost.Create(args).Run();

public static class GameServerHost
{
    static readonly JsonSerializerOptions Json = new JsonSerializerOptions
    {
        PropertyNamingPolicy = null,
        DictionaryKeyPolicy = null,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
        var world = new World(Tables.Load());
        builder.Services.AddSingleton(world); // tests may fetch it to set World.Clock
        var app = builder.Build();

        var routes = new Dictionary<string, Func<Player, Form, Reply>>
        {
            ["/api/user/channel_advert"] = world.ChannelAdvert,
            ["/api/mining/config"] = (p, f) => world.Config(),
            ["/api/mining/dig/status"] = (p, f) => Reply.Ok(world.Status(p)),
            ["/api/mining/dig/exchange"] = world.Sell,
            ["/api/mining/dig/upgrade"] = world.LevelUp,
            ["/api/redpacket/collect"] = world.CollectRedPacket,
            ["/api/redpacket/remain"] = world.RemainRedPackets,
            ["/api/gold/collect"] = world.CollectGold,
            ["/api/gold/create"] = world.DayGold,
            ["/api/shake"] = world.Shake,
            ["/api/addition"] = world.Bonus,
            ["/api/user/userinfo"] = (p, f) => Reply.Ok(world.UserInfo(p)),
            ["/api/redpacket/detail"] = world.RedPacketDetail,
            ["/api/user/my_video_sign"] = world.MySign,
            ["/api/user/video_sign"] = world.Sign,
            ["/api/user/CorporatePayment"] = world.Withdraw,
            ["/api/user/CorporatePaymentRecords"] = world.WithdrawRecords,
            ["/api/user/invite_code"] = world.InviteCode,
            ["/api/user/getuser"] = world.GetUser,
            ["/api/group/bind"] = world.Bind,
            ["/api/user/tidings"] = world.Tidings,
            ["/api/group/info"] = world.GroupInfo,
            ["/api/group/friends"] = world.GroupFriends,
            ["/api/advert/create"] = world.CreateAd,
            ["/api/advert/check"] = world.CheckAd,
            ["/api/dividend/exchange_bonus_by_integral"] = world.ExchangeDividend,
            ["/api/dividend/red_packet_mine"] = world.DividendDetails,
            ["/api/advert/auto_mines"] = world.AutoMines,
            ["/api/v2/Accelerate/start"] = world.AccelerateStart,
            ["/api/v2/Accelerate/collect"] = world.AccelerateCollect,
            ["/api/v2/VideosMoney/collect"] = world.VideosMoney,
            ["/api/v2/DailyTask/index"] = world.DailyTasks,
            ["/api/v2/LuckyTurntable/start"] = world.TurntableStart,
        };

        async Task Answer(HttpContext ctx)
        {
            var form = new Form();
            if (ctx.Request.HasFormContentType)
                foreach (var kv in await ctx.Request.ReadFormAsync()) form[kv.Key] = kv.Value.ToString();
            var path = ctx.Request.Path.Value ?? "";
            Reply reply;
            lock (world)
            {
                if (!HttpMethods.IsPost(ctx.Request.Method)) reply = Reply.Fail("POST only: " + ctx.Request.Method + " " + path, "405");
                else if (path == "/api/wxApp/login") reply = world.WxLogin(form);
                else if (path == "/api/login") reply = world.PasswordLogin(form);
                else if (path == "/api/mining/service") reply = world.Service();
                else if (path == "/api/refresh") reply = world.Refresh(form);
                else if (!routes.TryGetValue(path, out var handler)) reply = Reply.Fail("no such interface: " + path, "404");
                else
                {
                    var player = world.Authorize(ctx.Request.Headers.Authorization.ToString());
                    reply = player == null ? Reply.Fail("token", "401") : handler(player, form);
                }
            }
            ctx.Response.StatusCode = 200;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(JsonSerializer.Serialize(reply.ToJson(), Json));
        }

        app.Run(Answer); // one terminal handler: the routing is the table above
        return app;
    }
}
