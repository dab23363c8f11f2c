/*
 * Keeps a shared static game clock as an NTime. By default it fetches the time from a daytime
 * server over TCP, then advances it one second per second in FixedUpdate. Until a reply parses,
 * FixedUpdate retries with a random server from the list every TimeToChangeServer seconds. Test
 * mode skips the network and ticks a fixed starting time. Pausing clears the flags, so the next
 * FixedUpdate fetches again.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Net.Sockets;

public class GameTime : MonoBehaviour {

	public static GameTime GTime {get; set;}
	/// <summary>
	/// Static, so every GameTime instance and every caller of currentTime share one clock.
	/// </summary>
	[SerializeField]static NTime CurrentTime;
	public static NTime currentTime {get{return CurrentTime;} set {CurrentTime = value;}}

	float NextUpdate;
	[Space(10)][SerializeField] bool DebugTime;
	float NextChange;
	bool SetChange;

	[Space(10)][SerializeField]

	string[] TimeServers = new string[] {
		"132.163.96.5" ,
		"132.163.97.5" ,
		"128.138.141.177" ,
		"129.6.15.32" ,
		"129.6.15.28" ,
		"129.6.15.29" ,
		"129.6.15.30" ,
		"129.6.15.27" ,
		"132.163.97.1"
		};
	[SerializeField] float TimeToChangeServer = 3;

	[Space(10)][SerializeField] bool UseTestTime;
	[Space(5)][SerializeField] NTime TargetTime;
	[SerializeField] bool SetTargetTime;

	[Space(5)][SerializeField] string Server = "129.6.15.28";
	bool TimeUpdated;
	bool NormalUpdate;

	string STime;
	NTime TimeResult;

	void Awake()
	{
		GTime = this;
	}
	void Start () 
	{
		if (UseTestTime) {
			currentTime = new NTime (2018, 0, 0, 0, 0, 0);
		}
	}

	/// <summary>
	/// Returns the result of an earlier successful fetch; the coroutine started here fills
	/// TimeResult only later, so a first call can return null.
	/// </summary>
	public NTime GetServerTime()
	{
		StartCoroutine(GetTime ());
		return TimeResult;
	}

	bool TimeLoaded;
	void FixedUpdate () 
	{
		// Copies the inspector TargetTime into the running clock field by field, once per toggle.
		if (SetTargetTime) {
			currentTime.year = TargetTime.year;
			currentTime.month = TargetTime.month;
			currentTime.day = TargetTime.day;

			currentTime.hour = TargetTime.hour;
			currentTime.minutes = TargetTime.minutes;
			currentTime.seconds = TargetTime.seconds;
			SetTargetTime = false;
		}

		if (!UseTestTime) 
		{
			// First fetch after start or resume; clearing NormalUpdate holds off ticking until a
			// reply parses.
			if (!TimeUpdated) {
				StartCoroutine (GetTime ());
				NormalUpdate = false;
				TimeUpdated = true;
			}

			if (NormalUpdate) {
				currentTime.ExecuteTime ();

				if (DebugTime)
					Debug.Log (string.Format ("{0}/{1}/{2}  {3}.{4}:{5}", currentTime.year, currentTime.month, currentTime.day, currentTime.hour, currentTime.minutes, currentTime.seconds));
				SetChange = false;
			} else {
				// Retry path: while no reply has parsed, picks a new server and fetches again
				// every TimeToChangeServer seconds.
				if (Time.time > NextChange) {
					NextChange = Time.time + TimeToChangeServer;
					int NS = Random.Range (0, TimeServers.Length);
					Server = TimeServers [NS];
					StartCoroutine (GetTime ());
				}
			}
		}
		else {
			currentTime.ExecuteTime ();
			if (DebugTime)
				Debug.Log (string.Format ("{0}/{1}/{2}  {3}.{4}:{5}", currentTime.year, currentTime.month, currentTime.day, currentTime.hour, currentTime.minutes, currentTime.seconds));
		}
	}

	IEnumerator GetTime()
	{
		System.DateTime date;
		string serverResponse;
		StreamReader reader;

		date = System.DateTime.Today;
		serverResponse = string.Empty;

		// Port 13 is the daytime protocol; the connect and ReadToEnd run on a worker thread so
		// the main thread keeps running while the coroutine waits for the reply.
		string host = Server;
		// Read timeout in milliseconds, so 3 seconds gives 3000.
		int timeout = (int)(TimeToChangeServer * 1000);
		System.Threading.Thread worker = new System.Threading.Thread (() => {
			try {
				using (TcpClient client = new TcpClient (host, 13))
				{
					client.ReceiveTimeout = timeout;
					using (reader = new StreamReader (client.GetStream ()))
					{
							serverResponse = reader.ReadToEnd ();
					}
				}
			} catch (System.Exception) {
			}
		});
		worker.IsBackground = true;
		worker.Start ();
		// Polls once a frame so the game keeps running during the blocking read.
		while (worker.IsAlive)
			yield return null;
		worker.Join ();
		// Yielding a plain value waits one more frame before parsing.
		yield return serverResponse.Length > 40;

		// A failed connect or read leaves an empty string. Replies shorter than 41 characters or
		// without the marker at index 38 are ignored, which leaves NormalUpdate false so
		// FixedUpdate keeps retrying.
		if (serverResponse.Length > 40 && serverResponse.Substring(38,9).Equals("UTC(NIST)"))
		{
			// Fields are read at fixed offsets: a five-digit day number, then a two-digit year,
			// month, day, hour, minute and second.
			int modJulianDate = int.Parse(serverResponse.Substring(1, 5));
			int yr = int.Parse(serverResponse.Substring(7, 2));
			int mo = int.Parse(serverResponse.Substring(10, 2));
			int dy = int.Parse(serverResponse.Substring(13, 2));
			int hh = int.Parse(serverResponse.Substring(16, 2));
			int mm = int.Parse(serverResponse.Substring(19, 2));
			int ss = int.Parse(serverResponse.Substring(22, 2));

			// The two-digit year gets 2000 added when the day number is above 51544, and 1999
			// otherwise.
			if (modJulianDate > 51544)
				yr += 2000;
			else
				yr += 1999;

			date = new System.DateTime (yr, mo, dy, hh, mm, ss);

			currentTime = new NTime (yr, mo, dy, hh, mm, ss);
			TimeResult = currentTime;
			// Switches FixedUpdate from retrying to ticking.
			NormalUpdate = true;
		}
	}

	void OnApplicationPause()
	{
		// Forces a new fetch on the next FixedUpdate.
		TimeUpdated = false;
		NormalUpdate = false;
		SetChange = false;
	}

}
