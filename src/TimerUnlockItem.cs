using UnityEngine;
using System.Collections.Generic;

using System;

/// <summary>
/// Singleton, created on first access and kept across scenes, that saves per-item unlock deadlines
/// in PlayerPrefs and ticks countdown callbacks.
/// </summary>
public class TimerUnlockItem : MonoBehaviour 
{
	private const string PREFIX_TIMER = "timer-unlock-item_";
	private static TimerUnlockItem instance = null;
	public static TimerUnlockItem Instance 
	{ 
		get 
		{ 
			if(instance == null) instance = new GameObject("TimerUnlockItem").AddComponent<TimerUnlockItem>();
			return instance;
		}
	}
	
	private List<TimerDataTick> callbacks;
	
	void Awake()
	{
		callbacks = new List<TimerDataTick>();
		DontDestroyOnLoad (this.gameObject);
	}
	
	public bool IsUnlockingItem(string itemId)
	{
		return PlayerPrefs.HasKey(PREFIX_TIMER + itemId);
	}
	
	/// <summary>
	/// True when the time left is negative or exactly "00:00:00". With the default "0", an item
	/// with no saved timer counts as not unlocked.
	/// </summary>
	public bool HasItemBeenUnlocked(string itemId, string defaultTime = "0")
	{
		string time = GetTimerToUnlockItem(itemId, "h:m:s", defaultTime);
		
		if(time[0] == '-') return true;
		
		return time.CompareTo("00:00:00") == 0;
	}
	
	/// <summary>
	/// Coloca um item da store com o unlocked timer hora:minuto:segundo.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="amountHours">Amount hours.</param>
	/// <param name="amountMinutes">Amount minutes.</param>
	/// <param name="amountSeconds">Amount seconds.</param>
	public void SetItemToUnlock(string itemId, int amountHours = 1, int amountMinutes = 0, int amountSeconds = 0)
	{
		// The deadline is stored as local time via DateTime.ToString and read back with
		// Convert.ToDateTime, so both depend on the same culture format.
		PlayerPrefs.SetString(PREFIX_TIMER + itemId, DateTime.Now.Add(new TimeSpan(amountHours, amountMinutes, amountSeconds)).ToString());
		Debug.Log("Setting " + PREFIX_TIMER + itemId + " to unlock. TimerToUnlock: " + PlayerPrefs.GetString(PREFIX_TIMER + itemId));
	}
	
	/// <summary>
	/// Pega o tempo do item ser desbloqueado no formato customizado.
	/// </summary>
	/// <returns>The timer to unlock item.</returns>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="timerFormat">Timer format.</param>
	public string GetTimerToUnlockItem(string itemId, string timerFormat, string defaultTime)
	{	
		// An int of 1 saved under the bare item id overrides any timer and reports no time left.
		if(PlayerPrefs.GetInt(itemId, 0) == 1)
		{	
			return "00:00:00";
		}

		string sDate = (PlayerPrefs.HasKey(PREFIX_TIMER + itemId))? PlayerPrefs.GetString(PREFIX_TIMER + itemId) : "0";
		timerFormat = timerFormat.ToLower();
		
		// The format must contain h, m or s. Otherwise, or when no deadline is saved, defaultTime
		// is returned.
		if(sDate == "0" || (!timerFormat.Contains("h") && !timerFormat.Contains("m") && !timerFormat.Contains("s")))
		{
			return defaultTime;
		}
		
		string result;
		DateTime dateTime = Convert.ToDateTime(sDate);
		TimeSpan time = dateTime - DateTime.Now;
		
		// Written as "01:02:03" or "-00:00:05", whole days counted in the hours: a day and an
		// hour left gives "25:00:00".
		result = (time < TimeSpan.Zero ? "-" : "") + ((int)time.Duration().TotalHours).ToString("00") + time.Duration().ToString(@"\:mm\:ss");
		// Letters become indices into the h:m:s parts: "h:m:s" becomes "0:1:2" and "m:s" becomes
		// "1:2", so 01:02:03 formatted as "m:s" gives "02:03".
		timerFormat = timerFormat.Replace("h", "0");
		timerFormat = timerFormat.Replace("m", "1");
		timerFormat = timerFormat.Replace("s", "2");
		
		string[] split = timerFormat.Split(':');
		if(split.Length == 0)
		{
			result = result.Split(':')[int.Parse(timerFormat)];
		}
		else
		{
			string resultTick = string.Empty;
			string[] resultSplit = result.Split(':');
			for(int i = 0; i < split.Length; i++)
			{
				resultTick += resultSplit[int.Parse(split[i])];
				if(i < split.Length - 1) resultTick += ":";
			}
			result = resultTick;
		}
		return result;
	}
	
	/// <summary>
	/// Pega o Timer para desbloquear o item a cada Tick.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="timerFormat">Timer format.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="startTick">Start tick.</param>
	/// <param name="repeatTick">Repeat tick.</param>
	public void GetTimerToUnlockItem(string itemId, string timerFormat, TimerTick callback, string defaultTime = "0", float startTick = 0f, float repeatTick = 1f)
	{
		// Only one listener is kept per item id. Later calls for the same id are ignored until it
		// is removed.
		if(ItemIsListeningTimerTick(itemId) != null)
		{
			return;
		}
		
		callbacks.Add(new TimerDataTick(itemId, timerFormat, callback, defaultTime));
		InvokeRepeating("TimerTickInvoke", startTick, repeatTick);
	}
	
	/// <summary>
	/// Remove o Timer Tick Event do item.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	public void RemoveTimerTickForItem(string itemId)
	{
		var dataTick = ItemIsListeningTimerTick(itemId);
		
		if(dataTick != null)
		{
			callbacks.Remove(dataTick);
		}
	}
	
	private TimerDataTick ItemIsListeningTimerTick(string itemId)
	{
		for(int i = 0; i < callbacks.Count; i++)
		{
			if(callbacks[i].itemId == itemId)
				return callbacks[i];
		}
		return null;
	}
	
	private void TimerTickInvoke()
	{
		for(int i = 0; i < callbacks.Count; i++)
		{
			// Entries whose callback is null are dropped during the tick.
			if(callbacks[i].callback == null)
			{
				callbacks.RemoveAt(i--);
				continue;
			}

			var time = GetTimerToUnlockItem(callbacks[i].itemId, callbacks[i].timerFormat, callbacks[i].defaultTime);
			callbacks[i].callback(callbacks[i].itemId, time);
			
		}
		
		// CancelInvoke by name stops every pending TimerTickInvoke, including ones started by
		// earlier registrations.
		if(callbacks.Count == 0)
		{
			CancelInvoke("TimerTickInvoke");
		}
	}
	
	public class TimerDataTick
	{
		public string itemId;
		public string timerFormat;
		public string defaultTime;
		public TimerTick callback;
		
		public TimerDataTick(string itemId, string timerFormat, TimerTick callback, string defaultTime)
		{
			this.itemId = itemId;
			this.timerFormat = timerFormat;
			this.callback = callback;
			this.defaultTime = defaultTime;
		}
	}
}
