// Stand-in for the game's HTTP server, which cannot be had here: the static tables, the players
// kept in memory, and the rules that compute each answer. All calls run under lock(world).
using System.Security.Cryptography;
using System.Text.Json;

namespace StandInServer;

/// <summary>The form fields of one request (missing ones read as "").</summary>
public class Form : Dictionary<string, string>
{
    public string Get(string key) => TryGetValue(key, out var v) && v != null ? v : "";
    public int Int(string key) => int.TryParse(Get(key), out var v) ? v : 0;
}

/// <summary>One answer: always status, data, msg and code; inviterdata where the client reads it beside data.</summary>
public class Reply
{
    public bool Status;
    public object Data = new Dictionary<string, object>();
    public string Msg = "ok";
    public string Code = "0";
    public object Inviterdata;

    public static Reply Ok(object data, string msg = "ok") => new Reply { Status = true, Data = data ?? new Dictionary<string, object>(), Msg = msg };
    public static Reply Fail(string msg, string code, object data = null) =>
        new Reply { Status = false, Msg = msg, Code = code, Data = data ?? new Dictionary<string, object>() };

    public Dictionary<string, object> ToJson()
    {
        var d = new Dictionary<string, object> { ["status"] = Status, ["data"] = Data, ["msg"] = Msg, ["code"] = Code };
        if (Inviterdata != null) d["inviterdata"] = Inviterdata;
        return d;
    }
}

public class MiningRow { public int MineFieldLevel { get; set; } public int UpgradeCosts { get; set; } public int NotEnoughCoin { get; set; } public int SaleIncome { get; set; } }
public class ConstantRow { public string constant { get; set; } public int values { get; set; } }
public class FastRule { public int amount { get; set; } public int signDays { get; set; } }

public class Rules
{
    public int SellMinGapMs { get; set; } public int[] CritRatios { get; set; } = { 2, 3, 4, 5 };
    public int FatigueFreeSales { get; set; } public int FatiguePerTenSales { get; set; } public int FatigueMax { get; set; }
    public int RedPackeMineEvery { get; set; } = 5; public int LevelUpBoxFactor { get; set; } = 2; public int VideoMultiple { get; set; } = 2;
    public int DayGoldFactorPct { get; set; } = 50;
    public int RedPacketFenMin { get; set; } = 10; public int RedPacketFenMax { get; set; } = 40;
    public int LevelUpRedPacketFenMin { get; set; } = 30; public int LevelUpRedPacketFenMax { get; set; } = 80;
    public int NewPlayerRedPackets { get; set; } = 2; public int IntegralPerSale { get; set; } = 20; public int DividendPerMineMilli { get; set; } = 500;
    public int[] PaymentAmounts { get; set; } = { 2000, 5000, 10000, 50000, 100000 };
    public FastRule[] FastPayments { get; set; } = { };
    public int WithdrawProcessingSeconds { get; set; } public int WithdrawFeePct { get; set; }
    public int DirectFriendMilliPerSale { get; set; } = 2; public int SpreadFriendMilliPerSale { get; set; } = 1; public int StageAmountYuan { get; set; } = 10;
    public int AccelerateSeconds { get; set; } = 120; public int VideosMoneyTimes { get; set; } = 5; public int VideosMoneyFen { get; set; } = 10; public int TurntableTimes { get; set; } = 5;
}

public class Tables
{
    public string version { get; set; } = "101"; public int force_update { get; set; }
    public string resource { get; set; } = ""; public string share_url { get; set; } = ""; public string head_image_base { get; set; } = "";
    public int expires_in { get; set; } = 7200; public int refresh_expires_in { get; set; } = 2592000;
    public List<MiningRow> MiningConfig { get; set; } = new();
    public List<ConstantRow> SystemConstant { get; set; } = new();
    public Rules Rules { get; set; } = new();

    public int C(string name) => SystemConstant.FirstOrDefault(c => c.constant == name)?.values ?? 0;
    public MiningRow Row(int level) => MiningConfig.FirstOrDefault(r => r.MineFieldLevel == level) ?? MiningConfig.Last();
    public int MaxLevel => MiningConfig.Max(r => r.MineFieldLevel);

    public static Tables Load()
    {
        var where = new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), Path.Combine(Directory.GetCurrentDirectory(), "stubs", "GameServer") }
            .Select(d => Path.Combine(d, "tables.json")).FirstOrDefault(File.Exists)
            ?? throw new FileNotFoundException("tables.json not found beside " + AppContext.BaseDirectory);
        return JsonSerializer.Deserialize<Tables>(File.ReadAllText(where));
    }
}

public class RedPacket { public string Code; public int Fen; public string Source; public bool Paid; }
public class GoldCode { public string Code; public int Amount; public bool NeedAd; public bool Paid; }
public class Ad { public string Code; public int Type; public string Ref; public bool Checked; public bool Used; }
public class Withdrawal { public long At; public int Amount; public string PayType; public int Status; public string Msg; }
public class Tiding { public long At; public int Type; public int RedPacke; public int Money; }
public class MineEvent { public Player Who; public string Kind; public long At; }

public class Player
{
    public int Id; public string OpenId, Nick, Head, InviteCode, RealName = "";
    public long CreatedAt, LastSaleAt, LastSaleMs; public long Gold; public int Amount, Level = 1, Verified;
    public int SignDays; public string LastSignDay = "";
    public Player Inviter; public List<Player> Friends = new();
    public List<Withdrawal> Withdrawals = new(); public List<Tiding> Tidings = new();
    public List<RedPacket> RedPackets = new(); public Dictionary<string, GoldCode> GoldCodes = new(); public Dictionary<string, Ad> Ads = new();
    public string Day = ""; public int CollectCoinsTimes, ShakeTimes, AdditionTimes, AutomaticSale, SalesToday, UpgradesToday, VideosMoneyLeft, TurntableLeft;
    public bool AccelFreeUsed; public Dictionary<string, long> Accels = new();
    public long AutoStart = -1; public string AutoSellCode = "";
    public int Sales, Upgrades, ShakeCount, BonusCount, Mines, RPRate, YesterdayProfit, TotalProfit;
    public bool Fast03, Fast10;
}

public class World
{
    public readonly Tables T;
    /// <summary>The server's clock; tests may replace it (e.g. to pass midnight).</summary>
    public Func<DateTimeOffset> Clock = () => DateTimeOffset.Now;
    readonly Dictionary<string, Player> byOpenId = new(), byInvite = new();
    readonly Dictionary<string, (Player who, long until)> tokens = new(), refreshTokens = new();
    readonly List<MineEvent> mines = new();
    readonly Random rnd = new();
    int nextId = 10000, nextInvite;

    public World(Tables t)
    {
        T = t;
        nextInvite = Math.Max(100001, t.C("Inviter") + 1);
        // The "recommended" inviter of FillInviterWin: a player whose invite code is SystemConstant Inviter.
        var robot = NewPlayer("robot-inviter", "矿长小助手", T.head_image_base + "robot.png", t.C("Inviter").ToString());
        robot.Level = Math.Min(30, T.MaxLevel); robot.Verified = 1;
    }

    long Now => Clock().ToUnixTimeSeconds();
    string Today => Clock().ToString("yyyy-MM-dd");
    string Yesterday => Clock().AddDays(-1).ToString("yyyy-MM-dd");
    string Text(long at) => DateTimeOffset.FromUnixTimeSeconds(at).ToOffset(Clock().Offset).ToString("yyyy-MM-dd HH:mm:ss");
    static string NewCode() => Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
    static int I(long v) => (int)Math.Clamp(v, int.MinValue, int.MaxValue);
    static Dictionary<string, object> D(params (string k, object v)[] kv) => kv.ToDictionary(x => x.k, x => x.v ?? "");
    int SaleIncome(Player p) => T.Row(p.Level).SaleIncome;

    Player NewPlayer(string openId, string nick, string head, string invite = null)
    {
        var p = new Player { Id = ++nextId, OpenId = openId, Nick = nick, Head = head, CreatedAt = Now, InviteCode = invite ?? (nextInvite++).ToString() };
        while (invite == null && byInvite.ContainsKey(p.InviteCode)) p.InviteCode = (nextInvite++).ToString();
        byOpenId[openId] = p; byInvite[p.InviteCode] = p;
        for (int i = 0; i < T.Rules.NewPlayerRedPackets; i++) IssueRedPacket(p, "welcome", T.Rules.RedPacketFenMin, T.Rules.RedPacketFenMax);
        return p;
    }

    RedPacket IssueRedPacket(Player p, string source, int min, int max)
    {
        var r = new RedPacket { Code = NewCode(), Fen = rnd.Next(min, max + 1), Source = source };
        p.RedPackets.Add(r); return r;
    }

    GoldCode IssueGold(Player p, int amount, bool needAd = false, string code = null)
    {
        var g = new GoldCode { Code = code ?? NewCode(), Amount = Math.Max(1, amount), NeedAd = needAd };
        p.GoldCodes[g.Code] = g; return g;
    }

    /// <summary>Daily counters start afresh on the first call of each day; dividends of the day before are paid then.</summary>
    void Touch(Player p)
    {
        if (p.Day == Today) return;
        if (p.Day != "" && p.Mines > 0)
        {
            int fen = p.Mines * T.Rules.DividendPerMineMilli / 10;
            p.YesterdayProfit = fen; p.TotalProfit += fen; p.Amount += fen;
            p.Tidings.Add(new Tiding { At = Now, Type = 2, RedPacke = fen, Money = fen });
        }
        else p.YesterdayProfit = 0;
        p.Day = Today;
        p.CollectCoinsTimes = T.C("CollectCoinsTimes"); p.ShakeTimes = T.C("ShakeTimes");
        p.AdditionTimes = T.C("RedPacketNum") + T.C("CoinPacketNum"); p.AutomaticSale = T.C("AutomaticSale");
        p.SalesToday = p.UpgradesToday = 0; p.VideosMoneyLeft = T.Rules.VideosMoneyTimes; p.TurntableLeft = T.Rules.TurntableTimes; p.AccelFreeUsed = false;
    }

    // ---------------------------------------------------------------- login and tokens

    Dictionary<string, object> IssueTokens(Player p)
    {
        string access = NewCode() + NewCode() + NewCode(), refresh = NewCode() + NewCode() + NewCode();
        tokens[access] = (p, Now + T.expires_in); refreshTokens[refresh] = (p, Now + T.refresh_expires_in);
        return D(("access_token", access), ("refresh_token", refresh), ("expires_in", T.expires_in), ("token_type", "Bearer"));
    }

    public Player Authorize(string header)
    {
        var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : "";
        if (!tokens.TryGetValue(token, out var t) || t.until < Now) return null;
        Touch(t.who); return t.who;
    }

    public Reply WxLogin(Form f)
    {
        var code = f.Get("code").Trim();
        if (code == "") return Reply.Fail("code is empty", "1001");
        var openId = "o-" + code;
        if (!byOpenId.TryGetValue(openId, out var p))
        {
            p = NewPlayer(openId, "矿工" + (code.Length > 8 ? code.Substring(0, 8) : code), T.head_image_base + Uri.EscapeDataString(code) + ".png");
            var inviter = f.Get("invite_id").Trim();
            if (inviter != "") BindTo(p, inviter); // a shared link that opened the app binds the new player
        }
        Touch(p);
        return Reply.Ok(D(("token", IssueTokens(p)), ("wechatData", D(("openid", p.OpenId), ("nickname", p.Nick), ("headimgurl", p.Head)))));
    }

    public Reply PasswordLogin(Form f)
    {
        string name = f.Get("name").Trim(), password = f.Get("password");
        if (name == "" || password == "") return Reply.Fail("name and password are required", "1002");
        if (!byOpenId.TryGetValue("u-" + name, out var p)) p = NewPlayer("u-" + name, name, T.head_image_base + Uri.EscapeDataString(name) + ".png");
        Touch(p);
        return Reply.Ok(IssueTokens(p));
    }

    public Reply Refresh(Form f)
    {
        var rt = f.Get("refresh_token");
        if (!refreshTokens.TryGetValue(rt, out var t) || t.until < Now) return Reply.Fail("refresh_token", "1003");
        refreshTokens.Remove(rt); // single use; the old access token lives on until it expires
        Touch(t.who);
        return Reply.Ok(IssueTokens(t.who));
    }

    public Reply Service() => Reply.Ok(D(("version", T.version), ("force_update", T.force_update), ("resource", T.resource), ("share_url", T.share_url)));

    public Reply ChannelAdvert(Player p, Form f) =>
        Reply.Ok(D(("user_channel", f.Get("user_channel")), ("banner", 1), ("feed", 1), ("interstitial", 1), ("reward", 1)));

    public Reply Config() => Reply.Ok(D(("MiningConfig", T.MiningConfig), ("SystemConstant", T.SystemConstant)));

    // ---------------------------------------------------------------- mining

    public Dictionary<string, object> Status(Player p)
    {
        long autoEnd = p.AutoStart < 0 ? 0 : p.AutoStart + T.C("AutomaticTime"), cdEnd = autoEnd + T.C("AutomaticSaleInterval") * 60L;
        int running = p.AutoStart >= 0 && Now < autoEnd ? I(autoEnd - Now) : 0;
        int cooling = running == 0 && p.AutoStart >= 0 && Now < cdEnd ? I(cdEnd - Now) : 0;
        // created_at: the last sale (or the creation) in epoch seconds; the client measures the offline fill from it.
        return D(("created_at", I(p.LastSaleAt > 0 ? p.LastSaleAt : p.CreatedAt)), ("level", p.Level), ("gold", I(p.Gold)), ("amount", p.Amount),
            ("ShakeTimes", p.ShakeTimes), ("AdditionTimes", p.AdditionTimes), ("CollectCoinsTimes", p.CollectCoinsTimes),
            ("AutomaticSale", p.AutomaticSale), ("AutomaticTime", running), ("AutomaticSaleInterval", cooling), ("autoSellCode", p.AutoSellCode));
    }

    public Reply Sell(Player p, Form f)
    {
        long ms = Clock().ToUnixTimeMilliseconds();
        if (p.LastSaleMs > 0 && ms - p.LastSaleMs < T.Rules.SellMinGapMs) return Reply.Fail("出售过于频繁", "6000");
        var r = T.Rules;
        int ratio = f.Get("lucky_crit").ToLowerInvariant() == "true" ? r.CritRatios[rnd.Next(r.CritRatios.Length)] : 1;
        int fatigue = Math.Min(r.FatigueMax, Math.Max(0, (p.SalesToday - r.FatigueFreeSales) / 10 * r.FatiguePerTenSales));
        int income = Math.Max(1, SaleIncome(p) * ratio * (100 - fatigue) / 100);
        p.Gold += income; p.Sales++; p.SalesToday++; p.LastSaleMs = ms; p.LastSaleAt = Now; p.RPRate += r.IntegralPerSale;
        return Reply.Ok(D(("gold", I(p.Gold)), ("ratio", ratio), ("income", income), ("fatigue", fatigue), ("time", p.SalesToday)));
    }

    public Reply LevelUp(Player p, Form f)
    {
        if (p.Level >= T.MaxLevel) return Reply.Fail("已达最高等级", "6002");
        int cost = T.Row(p.Level).UpgradeCosts;
        if (p.Gold < cost) return Reply.Fail("升级消耗金币不足", "6001", D(("gold", I(p.Gold)), ("UpgradeCosts", cost)));
        p.Gold -= cost; p.Level++; p.Upgrades++; p.UpgradesToday++;
        int mine = p.Level % T.Rules.RedPackeMineEvery == 0 ? 1 : 0;
        if (mine == 1) { p.Mines++; mines.Add(new MineEvent { Who = p, Kind = "upgrade", At = Now }); }
        var red = IssueRedPacket(p, "upgrade", T.Rules.LevelUpRedPacketFenMin, T.Rules.LevelUpRedPacketFenMax);
        var box = IssueGold(p, SaleIncome(p) * T.Rules.LevelUpBoxFactor);
        return Reply.Ok(D(("level", p.Level), ("gold", I(p.Gold)), ("UpgradeTime", p.Upgrades), ("RedPackeMine", mine),
            ("RedPacketCode", red.Code), ("CollectCoinsCode", box.Code)));
    }

    // ---------------------------------------------------------------- rewards behind a video ad

    static readonly int[] RedPackAdTypes = { 4, 9, 10, 12 }, GoldAdTypes = { 2, 3 };

    /// <summary>A checked, unused ad that matches (the callers match its type and code); it is used up. False when there is none.</summary>
    bool TakeAd(Player p, Func<Ad, bool> match)
    {
        var ad = p.Ads.Values.FirstOrDefault(a => a.Checked && !a.Used && match(a));
        if (ad == null) return false;
        ad.Used = true; return true;
    }

    public Reply CreateAd(Player p, Form f)
    {
        int type = f.Int("type"); string refCode = f.Get("code"), code = NewCode(), name;
        switch (type)
        {
            case 2: case 3:
                if (!p.GoldCodes.TryGetValue(refCode, out var g) || g.Paid || g.NeedAd) return Reply.Fail("金币码无效", "6401");
                name = "金币翻倍"; break;
            case 4: case 9: case 10: case 12:
                if (!p.RedPackets.Any(r => r.Code == refCode && !r.Paid)) return Reply.Fail("红包码无效", "6402");
                name = "红包"; break;
            case 7:
                code = IssueGold(p, T.Row(p.Level).NotEnoughCoin, needAd: true).Code; refCode = code; // the ad code is also the gold code
                name = "金币"; break;
            case 8:
                if (p.LastSignDay == Today) return Reply.Fail("今日已签到", "6302");
                name = "签到"; break;
            case 11:
                if (p.AutoSellCode == "" || refCode != p.AutoSellCode) return Reply.Fail("自动出售码无效", "6403");
                name = "自动出售"; break;
            default: return Reply.Fail("未知的广告类型", "6400");
        }
        p.Ads[code] = new Ad { Code = code, Type = type, Ref = refCode };
        return Reply.Ok(D(("code", code), ("reward_name", name), ("reward_amount", 1), ("user_id", p.Id.ToString()), ("extra", "type=" + type)));
    }

    public Reply CheckAd(Player p, Form f)
    {
        if (!p.Ads.TryGetValue(f.Get("code"), out var ad) || ad.Checked) return Reply.Fail("视频未播放完", "6404");
        ad.Checked = true;
        if (ad.Type == 11) { ad.Used = true; p.AutoStart = Now; p.AutoSellCode = ""; }
        return Reply.Ok(D(("code", ad.Code), ("type", ad.Type)));
    }

    public Reply CollectRedPacket(Player p, Form f)
    {
        var code = f.Get("RedPacketCode");
        var r = p.RedPackets.FirstOrDefault(x => x.Code == code && !x.Paid);
        if (r == null) return Reply.Fail("红包码无效或已领取", "6101");
        if (!TakeAd(p, a => a.Ref == code && RedPackAdTypes.Contains(a.Type))) return Reply.Fail("视频未播放完", "6102");
        r.Paid = true; p.Amount += r.Fen;
        p.Tidings.Add(new Tiding { At = Now, Type = 1, RedPacke = r.Fen, Money = r.Fen });
        return Reply.Ok(D(("collect", r.Fen), ("amount", p.Amount)));
    }

    public Reply RemainRedPackets(Player p, Form f) =>
        Reply.Ok(p.RedPackets.Where(r => !r.Paid).Select(r => D(("code", r.Code), ("amount", r.Fen), ("source", r.Source))).ToList());

    public Reply RedPacketDetail(Player p, Form f) =>
        Reply.Ok(D(("amount", p.Amount), ("page", Math.Max(1, f.Int("page"))),
            ("data", p.Tidings.Where(t => t.Type != 5).OrderByDescending(t => t.At).Select(t => D(("created_at", Text(t.At)), ("money", t.RedPacke))).ToList())));

    public Reply CollectGold(Player p, Form f)
    {
        var code = f.Get("CollectCoinsCode");
        if (!p.GoldCodes.TryGetValue(code, out var g) || g.Paid) return Reply.Fail("CollectCoinsCode不正确", "6201");
        int amount = g.Amount;
        if (g.NeedAd) { if (!TakeAd(p, a => a.Code == code && a.Type == 7)) return Reply.Fail("视频未播放完", "6202"); }
        else if (f.Get("type") == "3")
        {
            if (!TakeAd(p, a => a.Ref == code && GoldAdTypes.Contains(a.Type))) return Reply.Fail("视频未播放完", "6202");
            amount *= T.Rules.VideoMultiple;
        }
        g.Paid = true; p.Gold += amount;
        return Reply.Ok(D(("CollectCoins", amount), ("gold", I(p.Gold))));
    }

    public Reply DayGold(Player p, Form f)
    {
        if (p.CollectCoinsTimes <= 0) return Reply.Fail("今日次数已经用完", "6203", D(("CollectCoinsTimes", 0)));
        p.CollectCoinsTimes--;
        int amount = Math.Max(10, SaleIncome(p) * T.Rules.DayGoldFactorPct / 100);
        p.Gold += amount;
        return Reply.Ok(D(("CollectCoinsTimes", p.CollectCoinsTimes), ("CollectCoins", amount), ("gold", I(p.Gold))));
    }

    public Reply Shake(Player p, Form f)
    {
        if (p.ShakeTimes <= 0) return Reply.Fail("今日次数已经用完", "6204", D(("ShakeTimes", 0)));
        p.ShakeTimes--;
        string type, param = ""; int income = 0;
        switch (p.ShakeCount++ % 3) // coins, red packet, interstitial ad, in turn
        {
            case 0: income = SaleIncome(p); param = IssueGold(p, income).Code; type = "ShakeCoinsPro"; break;
            case 1: var r = IssueRedPacket(p, "shake", T.Rules.RedPacketFenMin, T.Rules.RedPacketFenMax); param = r.Code; income = r.Fen; type = "ShakeRedPacketPro"; break;
            default: type = "ad"; break;
        }
        return Reply.Ok(D(("ShakeTimes", p.ShakeTimes), ("type", type), ("Parameter", param), ("income", income)));
    }

    public Reply Bonus(Player p, Form f)
    {
        if (p.AdditionTimes <= 0) return Reply.Fail("今日次数已经用完", "6205", D(("AdditionTimes", 0)));
        p.AdditionTimes--;
        string type, param = ""; int income = 0;
        switch (p.BonusCount++ % 3) // coins, red packet, nothing, in turn
        {
            case 0: income = SaleIncome(p); param = IssueGold(p, income).Code; type = "AdditionCoin"; break;
            case 1: var r = IssueRedPacket(p, "bonus", T.Rules.RedPacketFenMin, T.Rules.RedPacketFenMax); param = r.Code; income = r.Fen; type = "AdditionRed"; break;
            default: type = "AdditionEmpty"; break;
        }
        return Reply.Ok(D(("AdditionTimes", p.AdditionTimes), ("type", type), ("Parameter", param), ("income", income)));
    }

    /// <summary>A free auto-sell starts at once (AutomaticSale = uses left); with none left, AutomaticSale is -1 and code is the auto-sell code an ad (type 11) must carry.</summary>
    public Reply AutoMines(Player p, Form f)
    {
        if (p.AutomaticSale > 0)
        {
            p.AutomaticSale--; p.AutoStart = Now; p.AutoSellCode = "";
            return Reply.Ok(D(("AutomaticSale", p.AutomaticSale), ("code", ""), ("AutomaticTime", T.C("AutomaticTime"))));
        }
        p.AutoSellCode = NewCode();
        return Reply.Ok(D(("AutomaticSale", -1), ("code", p.AutoSellCode), ("AutomaticTime", T.C("AutomaticTime"))));
    }

    // ---------------------------------------------------------------- user, sign-in, withdrawal

    public Dictionary<string, object> UserInfo(Player p) =>
        D(("id", p.Id), ("openid", p.OpenId), ("game_nickname", p.Nick), ("user_headimgurl", p.Head), ("share_app_id", p.InviteCode),
          ("amount", p.Amount), ("gold", I(p.Gold)), ("level", p.Level), ("user_verified", p.Verified), ("RPPersonalRate", p.RPRate),
          ("fast_pay_03", p.Fast03 ? 1 : 0), ("withdrawalSwitch3", 1), ("fast_pay_10", p.Fast10 ? 1 : 0), ("withdrawalSwitch10", 1));

    int Streak(Player p) => p.LastSignDay == Today || p.LastSignDay == Yesterday ? p.SignDays : 0;

    /// <summary>status true = signed today, false = not yet; data{type, days} is there either way.</summary>
    public Reply MySign(Player p, Form f)
    {
        bool signed = p.LastSignDay == Today;
        var r = signed ? Reply.Ok(null, "今日已签到") : Reply.Fail("今日未签到", "6300");
        r.Data = D(("type", signed ? 1 : 0), ("days", Streak(p)));
        return r;
    }

    public Reply Sign(Player p, Form f)
    {
        if (p.LastSignDay == Today) return Reply.Fail("今日已签到", "6302", D(("type", 1), ("days", Streak(p))));
        var video = f.Get("videoCode");
        if (!TakeAd(p, a => a.Code == video && a.Type == 8)) return Reply.Fail("视频未播放完", "6301", D(("type", 0), ("days", Streak(p))));
        p.SignDays = Streak(p) + 1; p.LastSignDay = Today;
        return Reply.Ok(D(("days", p.SignDays), ("type", 1)), "签到成功");
    }

    void Settle(Player p)
    {
        foreach (var w in p.Withdrawals.Where(w => w.Status == 2 && Now - w.At >= T.Rules.WithdrawProcessingSeconds)) { w.Status = 1; w.Msg = $"提现￥{w.Amount / 100.0:0.00}元已到账"; }
    }

    public Reply Withdraw(Player p, Form f)
    {
        int amount = f.Int("amount"); string payType = f.Get("payType"), name = f.Get("userRealName").Trim();
        var fast = T.Rules.FastPayments.FirstOrDefault(x => x.amount == amount);
        bool ok = payType == "FastPayment" ? fast != null : payType == "Payment" && T.Rules.PaymentAmounts.Contains(amount);
        if (!ok) return Reply.Fail("提现金额或方式不正确", "7012");
        Settle(p);
        if (p.Withdrawals.Any(w => w.Status == 2)) return Reply.Fail("当前有订单在处理", "7015");
        if (payType == "FastPayment")
        {
            bool first = amount == T.Rules.FastPayments[0].amount;
            if (first ? p.Fast03 : p.Fast10) return first ? Reply.Fail("0.3元快速提现已售罄", "7020") : Reply.Fail("1元快速提现已售罄", "7021");
            if (p.LastSignDay != Today || Streak(p) < fast.signDays) return Reply.Fail($"需连续签到{fast.signDays}天且今日已签到", "7016");
        }
        if (p.Amount < amount) return Reply.Fail("余额不足", "7010");
        if (p.Verified == 0)
        {
            bool valid = name.Length >= 2 && name.Length <= 20 && name.All(c => char.IsLetter(c) || c == '·' || c == ' ');
            if (!valid) return Reply.Fail("姓名不正确", "7011");
            p.Verified = 1; p.RealName = name;
        }
        if (payType == "FastPayment") { if (amount == T.Rules.FastPayments[0].amount) p.Fast03 = true; else p.Fast10 = true; }
        p.Amount -= amount;
        int received = amount - amount * T.Rules.WithdrawFeePct / 100;
        p.Withdrawals.Add(new Withdrawal { At = Now, Amount = amount, PayType = payType, Status = 2, Msg = $"提现￥{amount / 100.0:0.00}元处理中" });
        p.Tidings.Add(new Tiding { At = Now, Type = 5, RedPacke = amount, Money = received });
        Settle(p);
        return Reply.Ok(D(("amount", p.Amount), ("withdraw", amount), ("received", received)), "申请成功");
    }

    public Reply WithdrawRecords(Player p, Form f)
    {
        Settle(p);
        if (p.Withdrawals.Count == 0) return Reply.Fail("暂无提现记录", "7013"); // the client shows "no records" only when this fails
        return Reply.Ok(p.Withdrawals.OrderByDescending(w => w.At).Select(w =>
            D(("created_at", Text(w.At)), ("status", w.Status), ("msg", w.Msg), ("amount", w.Amount), ("payType", w.PayType))).ToList());
    }

    public Reply Tidings(Player p, Form f)
    {
        var list = p.Tidings.OrderByDescending(t => t.At).Select(t =>
            D(("created_at", Text(t.At)), ("TidingsType", t.Type), ("RedPacke", t.RedPacke), ("Money", t.Money))).ToList();
        return Reply.Ok(D(("data", list), ("total", list.Count), ("current_page", 1)));
    }

    // ---------------------------------------------------------------- invitation and group

    IEnumerable<Player> Spread(Player p) => p.Friends.SelectMany(x => x.Friends);
    int TodaySales(Player x) => x.Day == Today ? x.SalesToday : 0;
    int DirectProfit(Player p, bool today) => p.Friends.Sum(x => (today ? TodaySales(x) : x.Sales) * T.Rules.DirectFriendMilliPerSale);
    int SpreadProfit(Player p, bool today) => Spread(p).Sum(x => (today ? TodaySales(x) : x.Sales) * T.Rules.SpreadFriendMilliPerSale);
    int FriendProfit(Player p) => DirectProfit(p, false) + SpreadProfit(p, false);

    /// <summary>Binds p to the owner of an invite code; null when done, else the failure.</summary>
    Reply BindTo(Player p, string key)
    {
        if (!byInvite.TryGetValue(key, out var inviter)) return Reply.Fail("该邀请码不存在", "5001");
        if (inviter == p) return Reply.Fail("不能绑定自己的邀请码", "5002");
        if (p.Inviter != null) return Reply.Fail("已绑定邀请人", "5003");
        for (var x = inviter; x != null; x = x.Inviter) if (x == p) return Reply.Fail("不能绑定自己邀请的好友", "5004");
        p.Inviter = inviter; inviter.Friends.Add(p);
        return null;
    }

    public Reply Bind(Player p, Form f) => BindTo(p, f.Get("inviter_key").Trim()) ?? Reply.Ok(D(("inviter", p.Inviter.InviteCode)), "绑定成功");

    public Reply GetUser(Player p, Form f)
    {
        if (!byInvite.TryGetValue(f.Get("share_app_id").Trim(), out var u)) return Reply.Fail("该用户不存在", "5001");
        return Reply.Ok(D(("user_nickname", u.Nick), ("user_headimgurl", u.Head), ("level", u.Level), ("share_app_id", u.InviteCode)));
    }

    public Reply InviteCode(Player p, Form f)
    {
        var i = p.Inviter;
        var r = Reply.Ok(D(("share_app_id", p.InviteCode), ("parents", p.Friends.Count), ("grandpa", Spread(p).Count()), ("share_url", T.share_url)));
        r.Inviterdata = D(("isbind", i != null), ("user_nickname", i?.Nick ?? ""), ("user_headimgurl", i?.Head ?? ""),
            ("friend_profit_total", i == null ? 0 : FriendProfit(i)), ("level", i?.Level ?? 0));
        return r;
    }

    public Reply GroupInfo(Player p, Form f)
    {
        int total = FriendProfit(p), stageMilli = T.Rules.StageAmountYuan * 1000;
        var r = Reply.Ok(D(("FriendProfitTotal", p.Friends.Count + Spread(p).Count()), ("friend_profit_stage_total", total % stageMilli),
            ("Amount", T.Rules.StageAmountYuan), ("profit_stage", total / stageMilli + 1), ("AdditionRatio", Math.Min(300, 100 + 100 * p.Friends.Count)),
            ("direct_profit", DirectProfit(p, true)), ("spread_profit", SpreadProfit(p, true)), ("friend_profit_total", total)));
        var i = p.Inviter;
        r.Inviterdata = D(("isbind", i != null), ("user_nickname", i?.Nick ?? ""), ("user_headimgurl", i?.Head ?? ""),
            ("friends", i?.Friends.Count ?? 0), ("friend_profit_total", i == null ? 0 : FriendProfit(i)));
        return r;
    }

    Dictionary<string, object> Friend(Player x) =>
        D(("user_nickname", x.Nick), ("user_headimgurl", x.Head), ("user_verified", x.Verified), ("created_at", Text(x.CreatedAt)), ("level", x.Level));

    public Reply GroupFriends(Player p, Form f) =>
        Reply.Ok(D(("parents", p.Friends.Select(Friend).ToList()), ("grandpa", Spread(p).Select(Friend).ToList())));

    // ---------------------------------------------------------------- dividend mines

    public Reply ExchangeDividend(Player p, Form f)
    {
        if (p.RPRate < 1000) return Reply.Fail("积分不足，暂不能兑换分红矿", "6601", D(("RPPersonalRate", p.RPRate)));
        p.RPRate -= 1000; p.Mines++;
        mines.Add(new MineEvent { Who = p, Kind = "integral", At = Now });
        return Reply.Ok(D(("RedPackeMine", p.Mines), ("RPPersonalRate", p.RPRate)), "兑换成功");
    }

    public Reply DividendDetails(Player p, Form f)
    {
        long dayStart = new DateTimeOffset(Clock().Date, Clock().Offset).ToUnixTimeSeconds();
        int total = byOpenId.Values.Sum(x => x.Mines);
        var info = D(("YesterdayPreIncome", p.Mines * T.Rules.DividendPerMineMilli), ("YesterdayProfit", p.YesterdayProfit), ("TotalProfit", p.TotalProfit),
            ("RPMineTotal", total), ("RPMineToday", mines.Count(m => m.At >= dayStart)), ("RPMinePending", byOpenId.Values.Sum(x => x.RPRate) / 1000));
        var users = mines.AsEnumerable().Reverse().Take(20).Select(m => D(("name", m.Who.Nick), ("ProduceType", m.Kind), ("Face", m.Who.Head))).ToList();
        return Reply.Ok(D(("RedPackeMine", info), ("MyRedPackeMine", p.Mines), ("Users", users)));
    }

    // ---------------------------------------------------------------- /api/v2 (no caller in the client)

    public Reply AccelerateStart(Player p, Form f)
    {
        var code = NewCode(); int free = p.AccelFreeUsed ? 0 : 1;
        p.AccelFreeUsed = true; p.Accels[code] = 0;
        return Reply.Ok(D(("code", code), ("isFree", free), ("ttl", T.Rules.AccelerateSeconds)));
    }

    public Reply AccelerateCollect(Player p, Form f)
    {
        var code = f.Get("code");
        if (!p.Accels.TryGetValue(code, out var end)) return Reply.Fail("加速码无效", "6701");
        if (end == 0) p.Accels[code] = end = Now + T.Rules.AccelerateSeconds;
        return Reply.Ok(D(("ttl", I(Math.Max(0, end - Now)))));
    }

    public Reply VideosMoney(Player p, Form f)
    {
        if (p.VideosMoneyLeft <= 0) return Reply.Fail("今日次数已经用完", "6702");
        p.VideosMoneyLeft--; p.Amount += T.Rules.VideosMoneyFen;
        p.Tidings.Add(new Tiding { At = Now, Type = 2, RedPacke = T.Rules.VideosMoneyFen, Money = T.Rules.VideosMoneyFen });
        return Reply.Ok(D(("money", T.Rules.VideosMoneyFen), ("amount", p.Amount), ("count", p.VideosMoneyLeft), ("timestamp", I(Now))));
    }

    public Reply DailyTasks(Player p, Form f)
    {
        object Task(int id, string name, int progress, int target) =>
            D(("id", id), ("name", name), ("progress", Math.Min(progress, target)), ("target", target), ("done", progress >= target ? 1 : 0));
        var tasks = new List<object> {
            Task(1, "出售矿石", p.SalesToday, 10), Task(2, "升级矿场", p.UpgradesToday, 3),
            Task(3, "摇一摇", T.C("ShakeTimes") - p.ShakeTimes, 5), Task(4, "点击领金币", T.C("CollectCoinsTimes") - p.CollectCoinsTimes, 5) };
        return Reply.Ok(D(("tasks", tasks), ("date", Today)));
    }

    public Reply TurntableStart(Player p, Form f)
    {
        if (p.TurntableLeft <= 0) return Reply.Fail("今日次数已经用完", "6703");
        p.TurntableLeft--;
        var items = new List<object> { D(("id", 1), ("type", "gold"), ("amount", SaleIncome(p))), D(("id", 2), ("type", "redpacket"), ("amount", T.Rules.RedPacketFenMin)),
            D(("id", 3), ("type", "gold"), ("amount", SaleIncome(p) * 2)), D(("id", 4), ("type", "empty"), ("amount", 0)) };
        return Reply.Ok(D(("code", NewCode()), ("times", p.TurntableLeft), ("items", items)));
    }
}
