/*
 * Keeps an energy count that refills with real time and is saved in PlayerPrefs. Start adds the
 * ticks since the last recorded launch to a saved tick stock, turns whole restore periods of that
 * stock into energy, and keeps only the leftover ticks. Update runs that refill again when energy
 * is empty and a full period has built up.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Energy : MonoBehaviour {
	
	public Text label;

	public int restoreInMinutes = 30;
	public int maxEnergy = 30;
	public int startEnergy{get{return PlayerPrefs.GetInt("energy",maxEnergy);}}

	public static Energy Instance;

	private int _count;
	/// <summary>
	/// The setter clamps to 0..maxEnergy and saves at once, so ChangeEnergy cannot store a value
	/// outside that range.
	/// </summary>
	public int count {get {return _count;} 
		private set {_count = Mathf.Clamp(value,0,maxEnergy);
			PlayerPrefs.SetInt("energy", _count);
			PlayerPrefs.Save();}}

	static long TimeStock { get{ return Convert.ToInt64(PlayerPrefs.GetString("timeStock","0"));}
						   set{  PlayerPrefs.SetString("timeStock",value.ToString());}}
		
	static long LastTimeLaunched { get{return Convert.ToInt64(PlayerPrefs.GetString("lastTimeLaunch","0"));}
		set{PlayerPrefs.SetString("lastTimeLaunch",value.ToString());
			PlayerPrefs.Save();}}

	static long NowTimeLaunched { get{ return System.DateTime.Now.Ticks;} }

	void Awake(){
		if(Instance == null){
			Instance = this;
			DontDestroyOnLoad(this);
		}else {Destroy(this);}
	}
	
	void Start()
	{
		_count = startEnergy;
		var delta = NowTimeLaunched - LastTimeLaunched; 
		TimeStock += delta;    
		LastTimeLaunched = System.DateTime.Now.Ticks; 

		var oTimeStock = new TimeSpan(TimeStock);

		if( restoreInMinutes > 0 ){
			// Example: a 75-minute stock with restoreInMinutes 30 gives 75 / 30 = 2 energy, and
			// the modulo below leaves 15 minutes in the stock.
			var count = (int)oTimeStock.TotalMinutes/restoreInMinutes; 
			if(count > 0){
				ChangeEnergy( count ); 
				TimeSpan tRestoreInMinutes = new TimeSpan(restoreInMinutes/60,restoreInMinutes % 60,0);
				TimeStock = TimeStock % tRestoreInMinutes.Ticks; 
			} 
		}

		label.text = count.ToString() + " / " + maxEnergy.ToString();
	}

	void Update () {
		if( Input.GetKey(KeyCode.W) ) ChangeEnergy(1);
		if( Input.GetKey(KeyCode.S) ) ChangeEnergy(-1);
		// Out of energy, the launch refill runs again as soon as one restore's time is in stock.
		if( count <= 0 && restoreInMinutes > 0
			&& new TimeSpan(TimeStock + NowTimeLaunched - LastTimeLaunched).TotalMinutes >= restoreInMinutes ) Start();
	}

	public void ChangeEnergy(int amount) { count += amount;}

}
