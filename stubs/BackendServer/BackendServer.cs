// Stand-in for the game's highscore/user server and the news site, reached on loopback as an HTTP proxy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class BackendServer
{
	class UserRecord
	{
		public string Uid, Email, Name, Password, FacebookId = "";
		public bool Newsletter;
		public List<string> FacebookFriends = new List<string>();
	}

	class ScoreRecord
	{
		public string Uid, Country, Platform;
		public int Score, Level;
		public bool Cheat;
		public DateTime Date;
	}

	static readonly object sLock = new object();
	static readonly List<UserRecord> sUsers = new List<UserRecord>();
	static readonly Dictionary<string, string> sSessions = new Dictionary<string, string>();
	static readonly List<ScoreRecord> sScores = new List<ScoreRecord>();
	static HelloEncryption sEncryption;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : 8088);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Listens on 127.0.0.1 (port 0: a free one) and returns the port.</summary>
	public static int Start(int port)
	{
		Backend.DatabaseSettings settings = new Backend.DatabaseSettings();
		sEncryption = new HelloEncryption(settings.key, settings.iv);
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Console.WriteLine("BackendServer: listening on 127.0.0.1:" + port);
		Thread thread = new Thread(() =>
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(_ => Serve(client));
			}
		});
		thread.IsBackground = true;
		thread.Start();
		return port;
	}

	static void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				string[] request = ReadLine(stream).Split(' ');
				int length = 0;
				// Only Content-Length sizes the body. A chunked body, which HTTP/1.1 allows,
				// leaves length at 0 and is never read.
				for (string line = ReadLine(stream); line != ""; line = ReadLine(stream))
				{
					string lower = line.ToLowerInvariant();
					if (lower.StartsWith("content-length:"))
						length = int.Parse(line.Substring(15).Trim());
					if (lower.StartsWith("expect:") && lower.Contains("100-continue"))
						Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
				}
				byte[] body = new byte[length];
				for (int read = 0, n = 1; read < length && n > 0; read += n)
					n = stream.Read(body, read, length - read);

				string path = request[1].StartsWith("/") ? request[1] : new Uri(request[1]).AbsolutePath;
				string status = "200 OK", answer;
				if (request[0] == "POST" && path.EndsWith("/encryptedGateway.php"))
					answer = Gateway(Encoding.ASCII.GetString(body));
				else if (request[0] == "GET" && path.EndsWith("/postsAPI.txt"))
					answer = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "articles.json"));
				else
				{
					status = "404 Not Found";
					answer = "not found";
				}
				Console.WriteLine("BackendServer: " + request[0] + " " + request[1] + " -> " + status);
				byte[] bytes = Encoding.UTF8.GetBytes(answer);
				// Each connection serves one request and is then closed, with no keep-alive.
				Write(stream, "HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(bytes, 0, bytes.Length);
			}
			catch (Exception e)
			{
				Console.WriteLine("BackendServer: request dropped: " + e.Message);
			}
		}
	}

	static string ReadLine(Stream stream)
	{
		StringBuilder line = new StringBuilder();
		for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
			if (b != '\r')
				line.Append((char)b);
		return line.ToString();
	}

	static void Write(Stream stream, string text)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(text);
		stream.Write(bytes, 0, bytes.Length);
	}

	/// <summary>Answers {"status":"ok","data":...} or {"status":"error","message":...}, encrypted.</summary>
	static string Gateway(string body)
	{
		Hashtable request = JSON.JsonDecode(sEncryption.Decrypt(body)) as Hashtable;
		Hashtable answer = new Hashtable();
		string method = request == null ? "(unreadable)" : Str(request, "method");
		try
		{
			lock (sLock)
				answer["data"] = Run(method, (request == null ? null : request["data"] as Hashtable) ?? new Hashtable());
			answer["status"] = "ok";
		}
		catch (Exception e)
		{
			answer["status"] = "error";
			answer["message"] = e.Message;
		}
		string json = JSON.JsonEncode(answer);
		Console.WriteLine("BackendServer: " + method + " answers " + (json.Length > 300 ? json.Substring(0, 300) + "..." : json));
		return sEncryption.Encrypt(json);
	}

	static object Run(string method, Hashtable d)
	{
		switch (method)
		{
			case "UserCreate": return CreateUser(d);
			case "UserLogin": return Login(d);
			case "UserLostPassword": return LostPassword(d);
			case "HighscoreSave": return SaveScore(d);
			case "HighscoreGetToplistNoSession": return Top(Rank(d, null, false), d);
			case "HighscoreGetContestlistNoSession": return Top(Rank(d, null, true), d);
			case "HighscoreGetFriendsToplist": return Top(Rank(d, SessionUser(d), false), d);
			case "HighscoreGetFriendsUserlist": return Around(Rank(d, SessionUser(d), false), SessionUser(d), d);
			case "HighscoreGetUserlist":
				UserRecord user = SessionUser(d);
				if (!d.ContainsKey("facebookFriends"))
					return Around(Rank(d, null, false), user, d);
				user.FacebookFriends = Str(d, "facebookFriends").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(f => f.Trim()).ToList();
				return Around(Rank(d, user, false), user, d);
		}
		throw new Exception("unknown method " + method);
	}

	static Hashtable CreateUser(Hashtable d)
	{
		string email = Str(d, "value").Trim().ToLowerInvariant();
		if (Int(d, "type", 1) != 1 || !email.Contains("@") || Str(d, "password") == "")
			throw new Exception("an e-mail and a password are needed");
		if (sUsers.Any(u => u.Email == email))
			throw new Exception("e-mail already registered");
		UserRecord user = new UserRecord { Uid = (sUsers.Count + 1).ToString(), Email = email, Name = Str(d, "username"), Password = Str(d, "password"), Newsletter = Convert.ToBoolean(d["newsletter"] ?? false) };
		sUsers.Add(user);
		return NewSession(user);
	}

	static Hashtable Login(Hashtable d)
	{
		if (Int(d, "type", 1) != 1)
			throw new Exception("login type " + Int(d, "type", 1) + " is not served here");
		string email = Str(d, "value").Trim().ToLowerInvariant();
		UserRecord user = sUsers.FirstOrDefault(u => u.Email == email && u.Password == Str(d, "password"));
		if (user == null)
			throw new Exception("wrong e-mail or password");
		return NewSession(user);
	}

	static Hashtable NewSession(UserRecord user)
	{
		string session = Guid.NewGuid().ToString("N");
		sSessions[session] = user.Uid;
		return new Hashtable { { "sessionId", session }, { "uid", user.Uid } };
	}

	static bool LostPassword(Hashtable d)
	{
		string email = Str(d, "value").Trim().ToLowerInvariant();
		if (!sUsers.Any(u => u.Email == email))
			throw new Exception("no account for " + email);
		// No mail is sent; only this line is printed.
		Console.WriteLine("BackendServer: password reminder mailed to " + email);
		return true;
	}

	static UserRecord SessionUser(Hashtable d)
	{
		string uid;
		if (!sSessions.TryGetValue(Str(d, "sessionId"), out uid))
			throw new Exception("unknown session");
		return sUsers.First(u => u.Uid == uid);
	}

	static bool SaveScore(Hashtable d)
	{
		sScores.Add(new ScoreRecord { Uid = SessionUser(d).Uid, Score = Int(d, "score", 0), Country = Str(d, "country"), Level = Int(d, "level", 1), Platform = Str(d, "platform"), Cheat = Int(d, "value1", 0) != 0, Date = DateTime.Now });
		return true;
	}

	/// <summary>
	/// One row per user, best first: the best score, or for the contest the sum of the scores.
	/// Cheats and scores outside the filters are left out; among: only that user and their friends.
	/// </summary>
	static List<Hashtable> Rank(Hashtable d, UserRecord among, bool contest)
	{
		DateTime from = d.ContainsKey("dateFrom") ? DateTime.Parse(Str(d, "dateFrom")).Date : DateTime.MinValue;
		DateTime to = d.ContainsKey("dateTo") ? DateTime.Parse(Str(d, "dateTo")).Date : DateTime.MaxValue;
		List<Hashtable> rows = new List<Hashtable>();
		// FacebookId is never set to anything but "" here, so a friends ranking only ever holds
		// the user's own row.
		foreach (var best in sScores
			.Where(s => !s.Cheat && s.Date.Date >= from && s.Date.Date <= to
				&& (!d.ContainsKey("country") || s.Country == Str(d, "country"))
				&& (!d.ContainsKey("level") || s.Level == Int(d, "level", 1))
				&& (!d.ContainsKey("platform") || s.Platform == Str(d, "platform"))
				&& (among == null || s.Uid == among.Uid || sUsers.Any(u => u.Uid == s.Uid && u.FacebookId != "" && among.FacebookFriends.Contains(u.FacebookId))))
			.GroupBy(s => s.Uid)
			.Select(g => new { User = sUsers.First(u => u.Uid == g.Key), Score = contest ? g.Sum(s => s.Score) : g.Max(s => s.Score) })
			.OrderByDescending(r => r.Score))
		{
			rows.Add(new Hashtable { { "position", rows.Count + 1 }, { "firstname", best.User.Name }, { "lastname", "" }, { "score", best.Score }, { "userUID", best.User.Uid }, { "facebookID", best.User.FacebookId } });
		}
		return rows;
	}

	static ArrayList Top(List<Hashtable> rows, Hashtable d)
	{
		return new ArrayList(rows.Take(Int(d, "numOfUsers", 10)).ToList());
	}

	/// <summary>The user's row with numOfUsersBefore rows above and numOfUsersAfter below; none when unranked.</summary>
	static ArrayList Around(List<Hashtable> rows, UserRecord user, Hashtable d)
	{
		int index = rows.FindIndex(r => (string)r["userUID"] == user.Uid);
		if (index < 0)
			return new ArrayList();
		int first = Math.Max(0, index - Int(d, "numOfUsersBefore", 5));
		return new ArrayList(rows.Skip(first).Take(index - first + 1 + Math.Max(0, Int(d, "numOfUsersAfter", 5))).ToList());
	}

	static string Str(Hashtable h, string key)
	{
		return h[key] == null ? "" : h[key].ToString();
	}

	static int Int(Hashtable h, string key, int fallback)
	{
		return h[key] == null ? fallback : Convert.ToInt32(h[key]);
	}
}
