using System;
using System.Collections.Generic;
using message;

namespace GameServer
{
	/// <summary>
	/// The login server (port+1): visitor login/register by device id, named and third-party
	/// (`id@suffix`) accounts. Each success gives the game server's host, port and a new session.
	/// </summary>
	public partial class StandInServer
	{
		public const int ERR_NO_ACCOUNT = 2071;
		public const int ERR_PASSWORD = 2072;
		public const int ERR_BAD_NAME = 2073;
		public const int ERR_NAME_TAKEN = 2077;
		public const int ERR_NO_THIRD_PARTY = 2078;
		public const int ERR_NO_DEVICE = 2079;
		public const int ERR_BIND_TAKEN = 2080;
		public const int ERR_BIND_UNKNOWN = 2081;
		public const int ERR_RELEASED = 2094;

		/// <summary>The client's third-party name suffixes by platform (AccountManager.THIRD_PART_ADD_STRS).</summary>
		private static readonly string[] THIRD_PARTY_SUFFIXES = { "guest", "google", "facebook", "twitter", "gamecenter" };

		private void OnLoginMessage(Link link, Message m)
		{
			switch (m.cmd)
			{
				case 1061:
					VisitorLogin(link, m);
					break;
				case 1060:
					VisitorRegister(link, m);
					break;
				case 1002:
					NamedLogin(link, m);
					break;
				case 1001:
					NamedRegister(link, m);
					break;
				default:
					Console.WriteLine("[login] unknown cmd " + m.cmd);
					break;
			}
		}

		private void VisitorLogin(Link link, Message m)
		{
			Account a;
			if (!iDevices.TryGetValue(m.p_string_1, out a))
			{
				link.Send(Msg(1061, ERR_NO_DEVICE));
				return;
			}
			link.Send(LoginReply(1061, a.Uid, true));
		}

		private void VisitorRegister(Link link, Message m)
		{
			string imei = string.IsNullOrEmpty(m.p_string_1) ? m.p_string_4 : m.p_string_1;
			if (string.IsNullOrEmpty(imei))
			{
				link.Send(Msg(1060, ERR_BAD_NAME));
				return;
			}
			Account a;
			if (!iDevices.TryGetValue(imei, out a))
			{
				a = AddDevice(imei, imei, NewPlayer().Uid);
			}
			link.Send(LoginReply(1060, a.Uid, true));
		}

		// CH_LOGIN / CH_REGIST: p_string_1 name, p_string_2 password, p_string_3 device id, p_string_4 model, p_int_1 ads, p_int_2 third-party service.
		private void NamedLogin(Link link, Message m)
		{
			string name = m.p_string_1.Trim();
			Account a;
			if (!iAccounts.TryGetValue(name, out a))
			{
				link.Send(Msg(1002, name.IndexOf('@') >= 0 || m.p_int_2 > 0 ? ERR_NO_THIRD_PARTY : ERR_NO_ACCOUNT));
				return;
			}
			if (a.Password != m.p_string_2)
			{
				link.Send(Msg(1002, ERR_PASSWORD));
				return;
			}
			link.Send(LoginReply(1002, a.Uid, false));
		}

		private void NamedRegister(Link link, Message m)
		{
			string name = m.p_string_1.Trim();
			if (name.Length == 0 || string.IsNullOrEmpty(m.p_string_2))
			{
				link.Send(Msg(1001, ERR_BAD_NAME));
				return;
			}
			if (iAccounts.ContainsKey(name))
			{
				link.Send(Msg(1001, ERR_NAME_TAKEN));
				return;
			}
			Account a = AddAccount(name, m.p_string_2, NewPlayer().Uid, m.p_int_2);
			link.Send(LoginReply(1001, a.Uid, false));
		}

		private Message LoginReply(int cmd, long uid, bool guest_info)
		{
			Player p = iPlayers[uid];
			p.Session = NewSession();
			string day = DateTime.UtcNow.ToString("yyyy-MM-dd");
			if (!p.LoginDays.Contains(day))
			{
				p.LoginDays.Add(day);
			}
			Message r = Msg(cmd, 0);
			r.uid = uid;
			r.p_string_1 = HOST;
			r.p_int_1 = Port + 2;
			r.session = p.Session;
			if (guest_info)
			{
				foreach (Account a in iAccounts.Values)
				{
					if (a.Uid == uid && a.Platform > 0)
					{
						protoGuestInfo g = new protoGuestInfo();
						g.plat_id = a.Platform;
						g.plat_uname = a.Name;
						r.guest_info.Add(g);
					}
				}
			}
			return r;
		}

		/// <summary>
		/// CS_ACCOUNTBIND: makes `bindName` and `name` (a device id or an account) lead to one player.
		/// A new bind name joins the player of `name`; a device id with no player joins the player of
		/// the bind name (switching a device to a third-party account).
		/// </summary>
		private int AccountBind(Player caller, string name, string pass, string bind_name, string bind_pass, int platform)
		{
			if (string.IsNullOrEmpty(bind_name))
			{
				return ERR_BIND_UNKNOWN;
			}
			if (platform == 0)
			{
				return SwitchDevice(name, pass, bind_name, bind_pass);
			}
			Account a = FindAccount(name);
			Account b;
			iAccounts.TryGetValue(bind_name, out b);
			if (a != null && !a.IsDevice && a.Password != pass)
			{
				return ERR_PASSWORD;
			}
			if (b != null && a != null)
			{
				return a.Uid == b.Uid ? 0 : ERR_BIND_TAKEN;
			}
			if (a != null)
			{
				AddAccount(bind_name, bind_pass, a.Uid, platform);
				Player p = iPlayers[a.Uid];
				if (!p.BindRewarded)
				{
					p.BindRewarded = true;
					Grant(p, BindRewards);
				}
				return 0;
			}
			if (b == null)
			{
				if (caller == null)
				{
					return ERR_BIND_UNKNOWN;
				}
				b = AddAccount(bind_name, bind_pass, caller.Uid, platform);
			}
			if (!string.IsNullOrEmpty(name))
			{
				AddDevice(name, pass, b.Uid);
			}
			return 0;
		}

		/// <summary>
		/// The account switch (SystemUI): platform 0 binds the device id `device` to the player of the
		/// third-party account `name` (`id@suffix`, password the suffix), which a first use registers
		/// with a new player, as a third-party login would.
		/// </summary>
		private int SwitchDevice(string name, string pass, string device, string device_pass)
		{
			Account a;
			iAccounts.TryGetValue(name ?? "", out a);
			if (a == null)
			{
				int platform = Array.IndexOf(THIRD_PARTY_SUFFIXES, pass);
				if (string.IsNullOrEmpty(name) || platform <= 0 || !name.EndsWith("@" + pass, StringComparison.Ordinal))
				{
					return ERR_BIND_UNKNOWN;
				}
				a = AddAccount(name, pass, NewPlayer().Uid, platform);
			}
			Account d;
			if (iDevices.TryGetValue(device, out d))
			{
				return d.Uid == a.Uid ? 0 : ERR_BIND_TAKEN;
			}
			AddDevice(device, device_pass, a.Uid);
			return 0;
		}

		/// <summary>A named (platform 0) or third-party login name leading to the player uid.</summary>
		private Account AddAccount(string name, string pass, long uid, int platform)
		{
			Account a = new Account();
			a.Name = name;
			a.Password = pass;
			a.Uid = uid;
			a.Platform = platform;
			iAccounts[name] = a;
			return a;
		}

		/// <summary>A device id (visitor login) leading to the player uid.</summary>
		private Account AddDevice(string device, string pass, long uid)
		{
			Account d = new Account();
			d.Name = device;
			d.Password = pass;
			d.Uid = uid;
			d.IsDevice = true;
			iDevices[device] = d;
			return d;
		}

		/// <summary>CS_ACCOUNTRELEASE: the login name no longer leads to its player (2094: it already didn't).</summary>
		private int AccountRelease(string name, string pass)
		{
			Account a = FindAccount(name);
			if (a == null)
			{
				return ERR_RELEASED;
			}
			if (!a.IsDevice && a.Password != pass)
			{
				return ERR_PASSWORD;
			}
			if (a.IsDevice)
			{
				iDevices.Remove(a.Name);
			}
			else
			{
				iAccounts.Remove(a.Name);
			}
			return 0;
		}
	}
}
