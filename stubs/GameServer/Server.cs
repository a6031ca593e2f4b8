// Stand-in for the game's server (not rebuilt): answers the form POSTs of src/APIData.cs on 127.0.0.1 with the JSON the scripts parse, keeping users, friends, presents, gifts, koban and scores in memory (and, when DataFile is set, in that file).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

namespace GameServer
{
	public class Server
	{
		/// <summary>Every answer is error EC0201 (maintenance) with a ment_message.</summary>
		public bool Maintenance;
		/// <summary>Every answer is error EC0501 (old version); update_version.store_url names the store.</summary>
		public bool OldVersion;
		/// <summary>Action 14 accepts a receipt only while this is set.</summary>
		public bool AcceptReceipts;
		/// <summary>Server clock (login days, ranking weeks, present limits).</summary>
		public Func<DateTime> Now = () => DateTime.Now;
		/// <summary>The file that keeps the whole state across starts: read by Start, written after each change (null: memory only).</summary>
		public string DataFile;
		public string BaseUrl { get; private set; }

		const string StoreUrl = "https://store.example/app";
		const string Fmt = "yyyy-MM-dd HH:mm:ss";

		class User
		{
			public long Id, OsKind, Free = 10, Charged, Total;
			public string Code, Auth, Name, Greeting, Icon, Stage = "AST01001";
			public int Logins, Streak;
			public DateTime LastLogin, RewardedWeek;
			public Dictionary<DateTime, long> Weekly = new Dictionary<DateTime, long>();
			public HashSet<long> Friends = new HashSet<long>(), Sent = new HashSet<long>();
		}

		class Present { public int Id, Kind, Count; public long To; public string Item, From; public DateTime Created, Limit; }

		// effect_id -> cost: 5 grow one field, 6 grow all, 7 continue (CommonConstants, ActionGameManager); 101-104 shop items, 201-204 shop recipes (Shop_data effectId).
		static readonly Dictionary<int, int> Costs = new[] { 5, 6, 7 }.Zip(new[] { 1, 8, 8 }, (k, v) => (k, v))
			.Concat(new[] { 101, 102, 103, 104, 201, 202, 203, 204 }.Select(k => (k, 5 * (k % 100)))).ToDictionary(e => e.Item1, e => e.Item2);
		static readonly (int id, float yen, int gold)[] Products = { (1, 120, 1), (2, 360, 3), (3, 600, 5), (4, 1200, 10), (5, 3600, 32), (6, 6000, 55) };
		static readonly (string item, int count)[] Bonus = { ("IBE00001", 100), ("IBE00002", 10), ("ISE00010", 1), ("IBE00001", 300), ("IGU00002", 1), ("IBE00003", 5), ("IPU00001", 1) };
		static readonly (int from, int to, string item, int count)[] Rewards = { (1, 1, "IBE00003", 10), (1, 1, "IPU00003", 1), (2, 3, "IBE00003", 5), (4, 10, "IBE00002", 10), (11, 100, "IBE00001", 500) };

		readonly object gate = new object();
		readonly Random rnd = new Random();
		readonly List<User> users = new List<User>();
		readonly List<Present> presents = new List<Present>();
		readonly HashSet<string> receipts = new HashSet<string>();
		DateTime started = DateTime.Now;
		int nextPresent = 1;
		string saved;
		HttpListener listener;

		/// <summary>Listens on http://127.0.0.1:port/ (0 picks a free port); returns the port.</summary>
		public int Start(int port)
		{
			if (DataFile != null && File.Exists(DataFile))
			{
				var o = Newtonsoft.Json.Linq.JObject.Parse(saved = File.ReadAllText(DataFile));
				users.AddRange(o["users"].ToObject<List<User>>());
				presents.AddRange(o["presents"].ToObject<List<Present>>());
				receipts.UnionWith(o["receipts"].ToObject<string[]>());
				nextPresent = (int)o["nextPresent"];
				started = (DateTime)o["started"];
			}
			for (int tries = 0; ; tries++)
			{
				int p = port != 0 ? port : FreePort();
				var l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + p + "/");
				try { l.Start(); }
				catch (HttpListenerException) when (port == 0 && tries < 5) { l.Close(); continue; }
				listener = l;
				BaseUrl = "http://127.0.0.1:" + p + "/";
				new Thread(() => Loop(l)) { IsBackground = true }.Start();
				return p;
			}
		}

		public void Stop() { listener?.Close(); listener = null; }

		static int FreePort()
		{
			var t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			int p = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
			return p;
		}

		void Loop(HttpListener l)
		{
			while (l.IsListening)
			{
				HttpListenerContext c;
				try { c = l.GetContext(); } catch { return; }
				ThreadPool.QueueUserWorkItem(_ => Serve(c));
			}
		}

		void Serve(HttpListenerContext c)
		{
			try
			{
				string body;
				using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
				string json;
				lock (gate)
				{
					json = JsonConvert.SerializeObject(Answer(HttpUtility.ParseQueryString(body)));
					if (DataFile != null) Keep();
				}
				var b = Encoding.UTF8.GetBytes(json);
				c.Response.ContentType = "application/json; charset=utf-8";
				c.Response.ContentLength64 = b.Length;
				c.Response.OutputStream.Write(b, 0, b.Length);
				c.Response.Close();
			}
			catch (Exception e) { Console.Error.WriteLine(e.Message); try { c.Response.Abort(); } catch { } }
		}

		/// <summary>Writes the state to DataFile when it changed (through a temporary file, so a killed server leaves the last whole state).</summary>
		void Keep()
		{
			string state = JsonConvert.SerializeObject(new { users, presents, receipts, nextPresent, started });
			if (state == saved) return;
			File.WriteAllText(DataFile + ".tmp", state);
			File.Move(DataFile + ".tmp", DataFile, true);
			saved = state;
		}

		static Dictionary<string, object> Ok(Dictionary<string, object> d = null)
		{
			d = d ?? new Dictionary<string, object>();
			d["bl_result"] = true; d["error_cd"] = ""; d["ment_message"] = "";
			d["update_version"] = new { store_url = StoreUrl };
			return d;
		}

		static Dictionary<string, object> Fail(string cd, string ment = "")
		{
			var d = Ok();
			d["bl_result"] = false; d["error_cd"] = cd; d["ment_message"] = ment;
			return d;
		}

		// Error codes: EC0201 maintenance, EC0501 old version, EC0101 bad user_id/auth_code, EC0301 bad or unknown request data,
		// EC0302 friend state does not allow the action, EC0401 koban short, EC0601 receipt refused.
		Dictionary<string, object> Answer(NameValueCollection f)
		{
			if (Maintenance) return Fail("EC0201", "ただいまメンテナンス中です。しばらくしてから再度お試しください。");
			if (OldVersion) return Fail("EC0501");
			string a = f["action_id"];
			DateTime now = Now(), week = WeekStart(now);
			if (a == "1") return AddUser(f, now);
			User u = users.Find(x => x.Id.ToString() == f["user_id"] && x.Auth == f["auth_code"]);
			if (u == null) return Fail("EC0101");
			User t = users.Find(x => x.Code == (f["friend_user_code"] ?? f["send_user_code"]));
			switch (a)
			{
				case "2":
					u.Name = f["user_name"] ?? u.Name; u.Greeting = f["greeting_message"] ?? u.Greeting; u.Icon = f["icon_image"] ?? u.Icon;
					return Ok();
				case "3":
					if (string.IsNullOrEmpty(f["friend_user_code"])) t = u;
					if (t == null) return Fail("EC0301");
					var all = Ranked(users, week).First(x => x.u == t);
					return Ok(new Dictionary<string, object> {
						["user_info"] = Info(t), ["friend_kind"] = Kind(u, t), ["friend_list"] = Infos(u.Friends),
						["friend_request_list"] = Infos(u.Sent), ["friend_approval_wating_list"] = Received(u),
						["total_score"] = t.Total, ["weekly_score"] = all.score, ["weekly_rank"] = all.rank, ["ranking_score"] = all.score });
				case "4": return Login(u, now, week);
				case "5": case "6": case "7": case "8": case "9":
					if (t == null || t == u) return Fail("EC0301");
					int k = Kind(u, t);
					if (k != (a == "5" ? 0 : a == "8" ? 1 : a == "9" ? 2 : 3)) return Fail("EC0302");
					if (a == "5") u.Sent.Add(t.Id);
					if (a == "6" || a == "7") t.Sent.Remove(u.Id);
					if (a == "6") { u.Friends.Add(t.Id); t.Friends.Add(u.Id); }
					if (a == "8") { u.Friends.Remove(t.Id); t.Friends.Remove(u.Id); }
					if (a == "9") u.Sent.Remove(t.Id);
					return Ok();
				case "11":
					string stage = f["stage_id"] ?? "";
					if (f["clear_flg"] != "true") return Ok(new Dictionary<string, object> { ["total_score"] = 0, ["weekly_score"] = 0, ["stage_score"] = 0 });
					if (!stage.StartsWith("AST") || !int.TryParse(stage.Substring(3), out int n)) return Fail("EC0301");
					// Points for a clear: 100 + 10 x the stage number within its region, +100 on a first clear.
					int pts = 100 + 10 * (n % 1000) + (f["new_clear_flg"] == "1" ? 100 : 0);
					u.Total += pts;
					u.Weekly[week] = Week(u, week) + pts;
					if (string.CompareOrdinal(stage, u.Stage) > 0) u.Stage = stage;
					return Ok(new Dictionary<string, object> { ["total_score"] = pts, ["weekly_score"] = pts, ["stage_score"] = pts });
				case "12":
					return Ok(new Dictionary<string, object> { ["product_list"] = Products.Select(p => new { product_id = p.id, product_name = "小判" + p.gold + "枚", amount = p.yen, add_gold = p.gold }) });
				case "13":
					return Ok(new Dictionary<string, object> { ["effect_list"] = Costs.Select(e => new { effect_id = e.Key, effect_name = "effect" + e.Key, cost = e.Value.ToString() }) });
				case "14":
					var prod = Products.FirstOrDefault(p => p.id.ToString() == f["product_id"]);
					if (!AcceptReceipts || prod.id == 0 || string.IsNullOrEmpty(f["receipt"]) || !receipts.Add(f["receipt"])) return Fail("EC0601");
					u.Charged += prod.gold;
					return Ok(new Dictionary<string, object> { ["gold"] = u.Charged });
				case "15":
					if (!int.TryParse(f["effect_id"], out int eid) || !Costs.TryGetValue(eid, out int cost)) return Fail("EC0301");
					if (u.Free + u.Charged < cost) return Fail("EC0401");
					long fromFree = Math.Min(u.Free, cost);
					u.Free -= fromFree; u.Charged -= cost - fromFree;
					return Ok(new Dictionary<string, object> { ["free_gold"] = u.Free, ["gold"] = u.Charged });
				case "16":
					var top = Ranked(users, week);
					int me = top.FindIndex(x => x.u == u);
					return Ok(new Dictionary<string, object> {
						["ranking_higher"] = top.Take(100).Select(x => Row(x, week, now)),
						["ranking_user_around"] = top.Skip(Math.Max(0, me - 5)).Take(11).Select(x => Row(x, week, now)),
						["ranking_friend"] = Ranked(Circle(u), week).Select(x => Row(x, week, now)) });
				case "17":
					DateTime last = week.AddDays(-7);
					var mt = Ranked(users, last).First(x => x.u == u);
					return Ok(new Dictionary<string, object> {
						["ranking_top"] = Row(mt, last, now), ["ranking_friend"] = Row(Ranked(Circle(u), last).First(x => x.u == u), last, now),
						["reward_user"] = Earned(mt).Select(RewardRow), ["reward_next"] = Rewards.Select(RewardRow) });
				case "18":
					if (t == null || t == u || string.IsNullOrEmpty(f["item_id"]) || !int.TryParse(f["item_count"], out int cnt) || cnt <= 0) return Fail("EC0301");
					Give(t, 2, f["item_id"], cnt, u.Name, now);
					return Ok();
				case "19":
					var ids = (f["present_id"] ?? "").Split(',');
					var got = presents.Where(p => p.To == u.Id && p.Limit > now && ids.Contains(p.Id.ToString())).ToList();
					if (got.Count == 0 || got.Count != ids.Distinct().Count()) return Fail("EC0301");
					presents.RemoveAll(got.Contains);
					return Ok();
			}
			return Fail("EC0301");
		}

		Dictionary<string, object> AddUser(NameValueCollection f, DateTime now)
		{
			if (string.IsNullOrEmpty(f["user_name"])) return Fail("EC0301");
			string code;
			do code = Rand("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ", 10); while (users.Any(x => x.Code == code));
			long.TryParse(f["os_kind"], out long os);
			var u = new User { Id = users.Count + 1, Code = code, Auth = Rand("0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ", 16),
				Name = f["user_name"], Greeting = f["greeting_message"] ?? "", Icon = f["icon_image"] ?? "PXX00001", OsKind = os, LastLogin = now };
			users.Add(u);
			return Ok(new Dictionary<string, object> { ["user_id"] = u.Id, ["user_code"] = u.Code, ["auth_code"] = u.Auth });
		}

		Dictionary<string, object> Login(User u, DateTime now, DateTime week)
		{
			object bonus = new { login_days = 0, item_id = "", item_count = 0 };
			if (u.Logins == 0 || u.LastLogin.Date != now.Date)
			{
				u.Streak = u.Logins > 0 && u.LastLogin.Date == now.Date.AddDays(-1) ? u.Streak + 1 : 1;
				u.Logins++;
				int day = (u.Logins - 1) % 7 + 1;
				var b = Bonus[day - 1];
				Give(u, 1, b.item, b.count, "", now);
				bonus = new { login_days = day, item_id = b.item, item_count = b.count };
			}
			if (u.RewardedWeek < week)
			{
				u.RewardedWeek = week;
				foreach (var r in Earned(Ranked(users, week.AddDays(-7)).First(x => x.u == u))) Give(u, 3, r.item, r.count, "", now);
			}
			u.LastLogin = now;
			return Ok(new Dictionary<string, object> {
				["gold"] = u.Charged, ["free_gold"] = u.Free, ["friend_request_list"] = Infos(u.Sent), ["friend_approval_wating_list"] = Received(u),
				["news_list"] = now < started.AddDays(30) ? new[] { new { news_id = 1, news_title = "お知らせ", news_text = "サービスを開始しました。", period_from = started.AddDays(-1).ToString(Fmt), period_to = started.AddDays(30).ToString(Fmt) } } : new object[0],
				["present_list"] = presents.Where(p => p.To == u.Id && p.Limit > now).Select(p => new {
					present_id = p.Id, present_kind = p.Kind, item_id = p.Item, item_count = p.Count, user_name = p.From,
					receive_limit = p.Limit.ToString(Fmt), create_datetime = p.Created.ToString(Fmt) }),
				["login__bonus"] = bonus });
		}

		string Rand(string chars, int len)
		{
			var s = new char[len];
			for (int i = 0; i < len; i++) s[i] = chars[rnd.Next(chars.Length)];
			return new string(s);
		}

		void Give(User to, int kind, string item, int count, string from, DateTime now)
		{
			presents.Add(new Present { Id = nextPresent++, To = to.Id, Kind = kind, Item = item, Count = count, From = from, Created = now, Limit = now.AddDays(7) });
		}

		// friend_kind: 0 not friends, 1 friends, 2 u asked t, 3 t asked u.
		static int Kind(User u, User t) => u.Friends.Contains(t.Id) ? 1 : u.Sent.Contains(t.Id) ? 2 : t.Sent.Contains(u.Id) ? 3 : 0;

		static DateTime WeekStart(DateTime d) => d.Date.AddDays(-(((int)d.DayOfWeek + 6) % 7));

		static long Week(User u, DateTime week) => u.Weekly.TryGetValue(week, out long s) ? s : 0;

		IEnumerable<User> Circle(User u) => users.Where(x => x == u || u.Friends.Contains(x.Id));

		static List<(User u, long score, int rank)> Ranked(IEnumerable<User> set, DateTime week)
		{
			var l = set.Select(x => (u: x, score: Week(x, week))).OrderByDescending(x => x.score).ThenBy(x => x.u.Id).ToList();
			return l.Select(x => (x.u, x.score, 1 + l.Count(y => y.score > x.score))).ToList();
		}

		static IEnumerable<(int from, int to, string item, int count)> Earned((User u, long score, int rank) r) =>
			Rewards.Where(x => r.score > 0 && r.rank >= x.from && r.rank <= x.to);

		static object RewardRow((int from, int to, string item, int count) r) => new { item_id = r.item, item_count = r.count, rank_from = r.from, rank_to = r.to };

		static object Row((User u, long score, int rank) x, DateTime week, DateTime now) => new {
			user_code = x.u.Code, user_name = x.u.Name, icon_image = x.u.Icon, greeting_message = x.u.Greeting, score = x.score, rank = x.rank,
			now_datetime = now.ToString(Fmt), period_from = week.ToString(Fmt), period_to = week.AddDays(7).AddSeconds(-1).ToString(Fmt) };

		object Info(User x) => new {
			user_code = x.Code, user_name = x.Name, greeting_message = x.Greeting, gold = x.Charged, continuous_login_days = x.Streak,
			total_login_days = x.Logins, last_login_datetime = x.LastLogin.ToString(Fmt), status = 0, os_kind = x.OsKind, challenge_stage = x.Stage, icon_image = x.Icon };

		IEnumerable<object> Infos(IEnumerable<long> ids) => users.Where(x => ids.Contains(x.Id)).Select(Info);

		IEnumerable<object> Received(User u) => users.Where(x => x.Sent.Contains(u.Id)).Select(Info);
	}

	public static class Program
	{
		/// <summary>GameServer PORT [--maintenance] [--old-version] [--data FILE] [--days N]: prints the URL and serves until killed;
		/// --data keeps the state in FILE, --days sets the server's clock N whole days ahead.</summary>
		public static void Main(string[] args)
		{
			string Option(string name) { int at = Array.IndexOf(args, name); return at >= 0 ? args[at + 1] : null; }
			int days = int.Parse(Option("--days") ?? "0");
			var s = new Server { Maintenance = args.Contains("--maintenance"), OldVersion = args.Contains("--old-version"), DataFile = Option("--data"),
				Now = () => DateTime.Now.AddDays(days) };
			s.Start(args.Length > 0 && int.TryParse(args[0], out int p) ? p : 0);
			Console.WriteLine(s.BaseUrl);
			new ManualResetEvent(false).WaitOne();
		}
	}
}
