/*
 * Serves the game's HTTP requests on a background thread: StartWeb opens an HttpListener at
 * HOST:Port and hands each request to Serve, which reads form fields (body first, then query
 * string) and picks a reply by path. The server list points every address back here, with the
 * login address at Port + 1. Gift-code redemption runs RedeemCode under iLock and answers JSON
 * with a succ code. Resources.csv lists extra bundles when ExtraBundles is above zero, .unity3d
 * requests get an empty body, other .csv paths are read from ResourcesDir as .txt files, and
 * anything else gets 404. StopWeb stops the listener, so GetContext throws and the loop ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// The HTTP front on 127.0.0.1:Port: initGame.php (the server list), Csv/ and Android/ config
	/// files from Resources, blank resource bundles, pay/exchangecode.php (gift codes).
	/// </summary>
	public partial class StandInServer
	{
		private HttpListener iHttp;

		private void StartWeb()
		{
			iHttp = new HttpListener();
			iHttp.Prefixes.Add("http://" + HOST + ":" + Port + "/");
			iHttp.Start();
			Thread t = new Thread(delegate()
			{
				while (true)
				{
					HttpListenerContext ctx;
					try
					{
						ctx = iHttp.GetContext();
					}
					catch (Exception)
					{
						return;
					}
					try
					{
						Serve(ctx);
					}
					catch (ObjectDisposedException)
					{
						// HttpListener already answered it (e.g. 411 for a POST without a length).
					}
					catch (Exception e)
					{
						Console.WriteLine("[http] " + e.Message);
						try
						{
							ctx.Response.Abort();
						}
						catch (Exception)
						{
						}
					}
				}
			});
			t.IsBackground = true;
			t.Name = "http";
			t.Start();
		}

		private void StopWeb()
		{
			try
			{
				iHttp.Stop();
				iHttp.Close();
			}
			catch (Exception)
			{
			}
		}

		private void Serve(HttpListenerContext ctx)
		{
			string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
			Dictionary<string, string> form = ReadForm(ctx.Request);
			int status = 200;
			string type = "text/plain; charset=utf-8";
			byte[] body = new byte[0];
			if (path.EndsWith("initGame.php", StringComparison.OrdinalIgnoreCase))
			{
				body = Encoding.UTF8.GetBytes(ServerList());
			}
			else if (path.StartsWith("pay/", StringComparison.OrdinalIgnoreCase) && path.EndsWith("exchangecode.php", StringComparison.OrdinalIgnoreCase))
			{
				string code, uid;
				form.TryGetValue("code", out code);
				form.TryGetValue("uid", out uid);
				int succ;
				lock (iLock)
				{
					succ = RedeemCode(code, uid);
				}
				type = "application/json";
				body = Encoding.UTF8.GetBytes("{\"succ\":" + succ + "}");
			}
			else if (path.Equals("Android/Resources.csv", StringComparison.OrdinalIgnoreCase) && ExtraBundles > 0)
			{
				body = Encoding.UTF8.GetBytes(ExtraResources());
			}
			else if (path.StartsWith("Android/", StringComparison.OrdinalIgnoreCase) && path.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase))
			{
				type = "application/octet-stream";
			}
			else if ((path.StartsWith("Csv/", StringComparison.OrdinalIgnoreCase) || path.StartsWith("Android/", StringComparison.OrdinalIgnoreCase)) && path.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
			{
				string name = path.Substring(0, path.Length - 4);
				string file = Path.GetFullPath(Path.Combine(ResourcesDir, name + ".txt"));
				if (name.IndexOf("..", StringComparison.Ordinal) < 0 && File.Exists(file))
				{
					body = File.ReadAllBytes(file);
				}
				else
				{
					status = 404;
				}
			}
			else
			{
				status = 404;
			}
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.OutputStream.Close();
		}

		/// <summary>The header row, then one row in ServerInfo's field order; every address points here.</summary>
		private string ServerList()
		{
			string http = "http://" + HOST + ":" + Port + "/";
			return "name,state,prohibitTime,configAddress,loginAddress,billAddress,resourceAddress,versionLimit,newVewsionAddress\n"
				+ "Stand-in,0,0," + http + "," + HOST + ":" + (Port + 1) + "," + http + "pay/," + http + ",1.0.7," + http + "\n";
		}

		/// <summary>
		/// ResourceManager's EXTRA list, `asset,bundle` rows without a header: one asset in each bundle
		/// after the five built in (data006.unity3d, ...), which the game then offers to download.
		/// </summary>
		private string ExtraResources()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 1; i <= ExtraBundles; i++)
			{
				int bundle = 5 + i;
				sb.Append("data").Append(bundle.ToString("D3")).Append(',').Append(bundle).Append('\n');
			}
			return sb.ToString();
		}

		/// <summary>succ 0 grants the code's rewards into the player's stored state (seen on the next CS_READUSER).</summary>
		private int RedeemCode(string code, string uid_text)
		{
			long uid;
			Player p = null;
			if (long.TryParse(uid_text, out uid))
			{
				iPlayers.TryGetValue(uid, out p);
			}
			if (p == null)
			{
				return 4103;
			}
			string rewards;
			if (string.IsNullOrEmpty(code) || !iGiftCodes.TryGetValue(code.Trim(), out rewards))
			{
				return 4101;
			}
			string key = code.Trim().ToUpperInvariant();
			if (p.UsedGiftCodes.Contains(key))
			{
				return 4102;
			}
			p.UsedGiftCodes.Add(key);
			Grant(p, Reward.Parse(rewards));
			return 0;
		}

		/// <summary>Form fields of a urlencoded or multipart body, then of the query string.</summary>
		private static Dictionary<string, string> ReadForm(HttpListenerRequest req)
		{
			Dictionary<string, string> form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string text = "";
			if (req.HasEntityBody)
			{
				using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8))
				{
					text = r.ReadToEnd();
				}
			}
			string ctype = req.ContentType ?? "";
			int b = ctype.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (b >= 0)
			{
				string boundary = "--" + ctype.Substring(b + 9).Trim('"');
				string[] parts = text.Split(new string[] { boundary }, StringSplitOptions.None);
				for (int i = 0; i < parts.Length; i++)
				{
					int n = parts[i].IndexOf("name=\"", StringComparison.Ordinal);
					int end = parts[i].IndexOf("\r\n\r\n", StringComparison.Ordinal);
					if (n < 0 || end < 0)
					{
						continue;
					}
					string name = parts[i].Substring(n + 6, parts[i].IndexOf('"', n + 6) - n - 6);
					string value = parts[i].Substring(end + 4);
					if (value.EndsWith("\r\n", StringComparison.Ordinal))
					{
						value = value.Substring(0, value.Length - 2);
					}
					form[name] = value;
				}
			}
			else
			{
				AddPairs(form, text);
			}
			AddPairs(form, req.Url.Query.TrimStart('?'));
			return form;
		}

		private static void AddPairs(Dictionary<string, string> form, string text)
		{
			string[] pairs = text.Split('&');
			for (int i = 0; i < pairs.Length; i++)
			{
				int eq = pairs[i].IndexOf('=');
				if (eq <= 0)
				{
					continue;
				}
				string name = WebUtility.UrlDecode(pairs[i].Substring(0, eq));
				if (!form.ContainsKey(name))
				{
					form[name] = WebUtility.UrlDecode(pairs[i].Substring(eq + 1));
				}
			}
		}
	}
}
