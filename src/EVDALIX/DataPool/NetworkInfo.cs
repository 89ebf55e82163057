/*
 * Resolves the game server and policy server addresses from configuration or from the
 * environment's defaults, storing each as parallel host, port and timeout arrays. Setup must run
 * before any getter, because every getter reads slot 0 of those arrays. AdjustHostPort moves the
 * host and port remembered in PlayerPrefs into slot 0. SetupConnectionHost and SetupPolicyHost
 * step to the next entry, remember it and move it there.
 */
using System;
using UnityEngine;

namespace EVDALIX.DataPool
{
	public sealed class NetworkInfo : BasePool<NetworkInfo>
	{
		const string CONFIG_GAMESERVER = "gameservers";

		const string CONFIG_GAMEPOLICYSERVER = "policyservers";

		int CONNECTION_HOSTS_INDEX;

		string[] CONNECTION_HOSTS;

		int[] CONNECTION_PORTS;

		int[] CONNECTION_TIMEOUTS;

		int POLICY_HOSTS_INDEX;

		string[] POLICY_HOSTS;

		int[] POLICY_PORTS;

		int[] POLICY_TIMEOUTS;

		public string CONTENTSSERVER_HOST { get; set; }

		public string CONNECTION_HOST
		{
			get
			{
				return CONNECTION_HOSTS[0];
			}
		}

		public int CONNECTION_PORT
		{
			get
			{

				return CONNECTION_PORTS[0];
			}
		}

		public int CONNECTION_TIMEOUT
		{
			get
			{
				return CONNECTION_TIMEOUTS[0];
			}
		}

		public string POLICY_HOST
		{
			get
			{
				return POLICY_HOSTS[0];
			}
		}

		public int POLICY_PORT
		{
			get
			{
				return POLICY_PORTS[0];
			}
		}

		public int POLICY_TIMEOUT
		{
			get
			{
				return POLICY_TIMEOUTS[0];
			}
		}

		/// <summary>
		/// Advances to the next entry and returns false once the index reaches the array length.
		/// With hosts A, B, C, the first call remembers B and reorders to B, A, C; the second
		/// remembers C, giving C, A, B; the third returns false. A call after that passes the
		/// length and resets the index to 0.
		/// </summary>
		public bool SetupConnectionHost()
		{
			CONNECTION_HOSTS_INDEX++;
			if (CONNECTION_HOSTS_INDEX == CONNECTION_HOSTS.Length)
				return false;

			if (CONNECTION_HOSTS_INDEX > CONNECTION_HOSTS.Length)
				CONNECTION_HOSTS_INDEX = 0;

			PlayerPrefs.SetString(CONFIG_GAMESERVER, $"{CONNECTION_HOSTS[CONNECTION_HOSTS_INDEX]},{CONNECTION_PORTS[CONNECTION_HOSTS_INDEX]}");

			AdjustHostPort(CONFIG_GAMESERVER, ref CONNECTION_HOSTS, ref CONNECTION_PORTS, ref CONNECTION_TIMEOUTS);

			return true;
		}

		public bool SetupPolicyHost()
		{
			POLICY_HOSTS_INDEX++;
			if (POLICY_HOSTS_INDEX == POLICY_HOSTS.Length)
				return false;

			if (POLICY_HOSTS_INDEX > POLICY_HOSTS.Length)
				POLICY_HOSTS_INDEX = 0;

			PlayerPrefs.SetString(CONFIG_GAMEPOLICYSERVER, $"{POLICY_HOSTS[POLICY_HOSTS_INDEX]},{POLICY_PORTS[POLICY_HOSTS_INDEX]}");

			AdjustHostPort(CONFIG_GAMEPOLICYSERVER, ref POLICY_HOSTS, ref POLICY_PORTS, ref POLICY_TIMEOUTS);

			return true;
		}

		public void Setup()
		{
			Setup(CONFIG_GAMESERVER, ref CONNECTION_HOSTS, ref CONNECTION_PORTS, ref CONNECTION_TIMEOUTS);
			Setup(CONFIG_GAMEPOLICYSERVER, ref POLICY_HOSTS, ref POLICY_PORTS, ref POLICY_TIMEOUTS);
		}

		void Setup(string key, ref string[] hosts, ref int[] ports, ref int[] timeouts)
		{
			int countValue;
			// A missing or non-numeric count parses as 0 and falls back to one entry from the
			// environment's target. The default timeout is multiplied by 1000, so 5.5 gives 5500.
			int count = int.TryParse(Singleton<ConfigInfo>.Instance.FindInfo($"{key}.count"), out countValue) ? countValue : 0;

			if(count <= 0)
			{	
				hosts = new string[1];
				ports = new int[1];
				timeouts = new int[1];

				hosts[0] = Environment.Instance.TargetProperty.GameServer;
				ports[0] = Environment.Instance.TargetProperty.GameServerPort;
				timeouts[0] = (int)(Environment.Instance.TargetProperty.DefaultTimeout * 1000.0f);
			}
			else
			{
				hosts = new string[count];
				ports = new int[count];
				timeouts = new int[count];

				// Each configured host needs numeric port and timeout entries, because int.Parse
				// throws on a missing or malformed value.
				for (int index = 0; index < count; ++index)
				{
					hosts[index] = Singleton<ConfigInfo>.Instance.FindInfo($"{key}[{index}].host");
					ports[index] = int.Parse(Singleton<ConfigInfo>.Instance.FindInfo($"{key}[{index}].port"));
					timeouts[index] = int.Parse(Singleton<ConfigInfo>.Instance.FindInfo($"{key}[{index}].timeout"));
				}
			}

			AdjustHostPort(key, ref hosts, ref ports, ref timeouts);
		}

		/// <summary>
		/// Needs a stored value of the form host,port and at least two hosts. It looks for that
		/// pair from slot 1 up and swaps the match, with its timeout, into slot 0, so a stored B,80
		/// turns A, B, C into B, A, C.
		/// </summary>
		void AdjustHostPort(string prefkey, ref string[] hosts, ref int[] ports, ref int[] timeouts)
		{
			if (PlayerPrefs.HasKey(prefkey) == false) return;

			if (hosts == null || ports == null || timeouts == null) return;

			if (hosts.Length <= 1) return;

			string[] addressinfo = PlayerPrefs.GetString(prefkey, string.Empty).Split(',');
			if (addressinfo == null || addressinfo.Length != 2) return;

			for (int index = 1; index < hosts.Length; ++index)
			{
				if (hosts[index] == addressinfo[0])
				{
					if (ports[index] == int.Parse(addressinfo[1]))
					{
						string lasthost = hosts[0];
						int lastport = ports[0];
						int lasttiomeout = timeouts[0];
						hosts[0] = hosts[index];
						ports[0] = ports[index];
						timeouts[0] = timeouts[index];
						hosts[index] = lasthost;
						ports[index] = lastport;
						timeouts[index] = lasttiomeout;
					}
				}
			}
		}

	}
}
