/*
 * Test helpers that grant 100 XP, 1000 gold or 10000 cash through ServerPreference, refreshing the
 * main menu's cash display after currency changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestPanel : MonoBehaviour {

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void AddXP()
	{
		ServerPreference.AddXP (100);
	}
	void AddGold()
	{
		ServerPreference.AddGold (1000);
		FindObjectOfType<MainMenu>().reloadCash();
	}
	void AddSilver()
	{
		ServerPreference.AddCash (10000);
		FindObjectOfType<MainMenu>().reloadCash();
	}
}
