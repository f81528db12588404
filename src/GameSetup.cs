/*
 * Prepares the saved game data in Awake. When DeleteData is set, or the BuildVersion float stored
 * in PlayerPrefs differs from buildVersion, it rebuilds the defaults; otherwise it loads through
 * DataManager. The rebuild stamps the version, resets the starter-pack prefs and picks a language
 * from the system language. It then sets the starting hints, creates six islands and 99 stages,
 * fills their fixed properties and saves. GameManager.AA.Levels is cleared after either path.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class GameSetup : MonoBehaviour {
	//BORRAR LOS DATOS
	public int initHints;
	/// <summary>
	/// When checked, every Awake rebuilds the defaults and overwrites the save, whatever version is
	/// stored.
	/// </summary>
	public bool DeleteData;
	/// <summary>
	/// Changing this value makes the next launch discard the old save and rebuild. A fresh install
	/// reads 0 from GetFloat, which differs from this value, so it rebuilds too.
	/// </summary>
	private float buildVersion = 0.001f;
	
	/// <summary>
	/// Awake runs before Start on objects loaded with the same scene, so the data is ready when a
	/// Start such as GPSManager's reads it.
	/// </summary>
	private void Awake () {
		if(DeleteData) {
			CreateData();
		} else {
			float value = PlayerPrefs.GetFloat("BuildVersion");
			// Exact float equality: the stored value must be the very float that CreateData wrote.
			if(value == buildVersion) {
				// Loading is the only path that keeps the existing progress instead of overwriting
				// it.
				DataManager.Load();
			} else {
				CreateData();
			}
		}
		// Runs after both paths, so Levels is empty whether the data was loaded or created.
		GameManager.AA.Levels.Clear();
	}
	private void CreateData () {
		// Stamping the version here makes the next launch load instead of rebuild.
		PlayerPrefs.SetFloat("BuildVersion", buildVersion);
		PlayerPrefs.SetInt("StarterPack", 0);
		// Stores the local DateTime.Now tick count as text, marking when this data was created.
		PlayerPrefs.SetString("StarterPackTimer", System.DateTime.Now.Ticks.ToString());
		// Maps the eleven listed system languages to their English names; any other language falls
		// back to English.
		switch(UnityEngine.Application.systemLanguage){
			case SystemLanguage.English:
				GameManager.AA.Language = "English";
			break;
			case SystemLanguage.Spanish:
				GameManager.AA.Language = "Spanish";
			break;
			case SystemLanguage.Portuguese:
				GameManager.AA.Language = "Portuguese";
			break;
			case SystemLanguage.Russian:
				GameManager.AA.Language = "Russian";
			break;
			case SystemLanguage.French:
				GameManager.AA.Language = "French";
			break;
			case SystemLanguage.German:
				GameManager.AA.Language = "German";
			break;
			case SystemLanguage.Italian:
				GameManager.AA.Language = "Italian";
			break;
			case SystemLanguage.Chinese:
				GameManager.AA.Language = "Chinese";
			break;
			case SystemLanguage.Korean:
				GameManager.AA.Language = "Korean";
			break;
			case SystemLanguage.Japanese:
				GameManager.AA.Language = "Japanese";
			break;
			case SystemLanguage.Arabic:
				GameManager.AA.Language = "Arabic";
			break;
			default:
				GameManager.AA.Language = "English";
			break;
		}
		
		// The starting hint count comes from the inspector value initHints.
		GameManager.AA.AvailableHints = initHints;

		// The lists are built to a fixed size first because SetupIslands and SetupStages write by
		// index; the six islands fill indices 0 to 5.
		var Islands = new System.Collections.Generic.List<Island>();
		for(int i = 0; i < 6; i++) {
			Islands.Add(new Island());
		}
		GameManager.AA.Islands = Islands;
		var stages = new System.Collections.Generic.List<Stage>();
		for(int i = 0; i < 99; i++) {
			stages.Add(new Stage());
		}
		GameManager.AA.Stages = stages;
		// Both setups index into the lists assigned just above, and Save runs last so the stored
		// data includes their values.
		SetupIslands();
		SetupStages();
		DataManager.Save();
	}
	
	/// <summary>
	/// Each island's Id is its index plus one. Only the first island starts unlocked, and
	/// RequiredStars rises from island to island (0, 120, 260, 430, 660, 850). The last two are
	/// marked Comingsoon with MedalsToUnlock 0.
	/// </summary>
	private void SetupIslands () {
		GameManager.AA.Islands[0].Id = 1;
		GameManager.AA.Islands[0].Name = "Playa";
		GameManager.AA.Islands[0].Unlock = true;
		GameManager.AA.Islands[0].Comingsoon = false;
		GameManager.AA.Islands[0].RequiredStars = 0;
		GameManager.AA.Islands[0].MedalsToUnlock = 0;
		
		GameManager.AA.Islands[1].Id = 2;
		GameManager.AA.Islands[1].Name = "Desierto";
		GameManager.AA.Islands[1].Unlock = false;
		GameManager.AA.Islands[1].Comingsoon = false;
		GameManager.AA.Islands[1].RequiredStars = 120;
		GameManager.AA.Islands[1].MedalsToUnlock = 10;
		
		GameManager.AA.Islands[2].Id = 3;
		GameManager.AA.Islands[2].Name = "Bosque";
		GameManager.AA.Islands[2].Unlock = false;
		GameManager.AA.Islands[2].Comingsoon = false;
		GameManager.AA.Islands[2].RequiredStars = 260;
		GameManager.AA.Islands[2].MedalsToUnlock = 30;
		
		GameManager.AA.Islands[3].Id = 4;
		GameManager.AA.Islands[3].Name = "Lava";
		GameManager.AA.Islands[3].Unlock = false;
		GameManager.AA.Islands[3].Comingsoon = false;
		GameManager.AA.Islands[3].RequiredStars = 430;
		GameManager.AA.Islands[3].MedalsToUnlock = 60;
		
		GameManager.AA.Islands[4].Id = 5;
		GameManager.AA.Islands[4].Name = "Mix";
		GameManager.AA.Islands[4].Unlock = false;
		GameManager.AA.Islands[4].Comingsoon = true;
		GameManager.AA.Islands[4].RequiredStars = 660;
		GameManager.AA.Islands[4].MedalsToUnlock = 0;
		
		GameManager.AA.Islands[5].Id = 6;
		GameManager.AA.Islands[5].Name = "Invierno";
		GameManager.AA.Islands[5].Unlock = false;
		GameManager.AA.Islands[5].Comingsoon = true;
		GameManager.AA.Islands[5].RequiredStars = 850;
		GameManager.AA.Islands[5].MedalsToUnlock = 0;
	}
	
	/// <summary>
	/// Each stage's Id is its index plus one, and IdWorld groups the stages four at a time: index 9
	/// gives Id 10 and IdWorld 9/4+1 = 3. World 7 breaks the pattern with five stages, indices 24
	/// to 28. Names run A to Z, then AA to AC. Only the first stage starts unlocked.
	/// </summary>
	private void SetupStages () {
		GameManager.AA.Stages[0].IdWorld = 1;
		GameManager.AA.Stages[0].Id = 1;
		GameManager.AA.Stages[0].Name = "A";
		GameManager.AA.Stages[0].Unlock = true;
		
		GameManager.AA.Stages[1].IdWorld = 1;
		GameManager.AA.Stages[1].Id = 2;
		GameManager.AA.Stages[1].Name = "B";
		GameManager.AA.Stages[1].Unlock = false;
		
		GameManager.AA.Stages[2].IdWorld = 1;
		GameManager.AA.Stages[2].Id = 3;
		GameManager.AA.Stages[2].Name = "C";
		GameManager.AA.Stages[2].Unlock = false;
		
		GameManager.AA.Stages[3].IdWorld = 1;
		GameManager.AA.Stages[3].Id = 4;
		GameManager.AA.Stages[3].Name = "D";
		GameManager.AA.Stages[3].Unlock = false;
		
		GameManager.AA.Stages[4].IdWorld = 2;
		GameManager.AA.Stages[4].Id = 5;
		GameManager.AA.Stages[4].Name = "E";
		GameManager.AA.Stages[4].Unlock = false;

		GameManager.AA.Stages[5].IdWorld = 2;
		GameManager.AA.Stages[5].Id = 6;
		GameManager.AA.Stages[5].Name = "F";
		GameManager.AA.Stages[5].Unlock = false;
		
		GameManager.AA.Stages[6].IdWorld = 2;
		GameManager.AA.Stages[6].Id = 7;
		GameManager.AA.Stages[6].Name = "G";
		GameManager.AA.Stages[6].Unlock = false;
		
		GameManager.AA.Stages[7].IdWorld = 2;
		GameManager.AA.Stages[7].Id = 8;
		GameManager.AA.Stages[7].Name = "H";
		GameManager.AA.Stages[7].Unlock = false;
		
		GameManager.AA.Stages[8].IdWorld = 3;
		GameManager.AA.Stages[8].Id = 9;
		GameManager.AA.Stages[8].Name = "I";
		GameManager.AA.Stages[8].Unlock = false;
		
		GameManager.AA.Stages[9].IdWorld = 3;
		GameManager.AA.Stages[9].Id = 10;
		GameManager.AA.Stages[9].Name = "J";
		GameManager.AA.Stages[9].Unlock = false;
		
		GameManager.AA.Stages[10].IdWorld = 3;
		GameManager.AA.Stages[10].Id = 11;
		GameManager.AA.Stages[10].Name = "K";
		GameManager.AA.Stages[10].Unlock = false;
		
		GameManager.AA.Stages[11].IdWorld = 3;
		GameManager.AA.Stages[11].Id = 12;
		GameManager.AA.Stages[11].Name = "L";
		GameManager.AA.Stages[11].Unlock = false;
		
		GameManager.AA.Stages[12].IdWorld = 4;
		GameManager.AA.Stages[12].Id = 13;
		GameManager.AA.Stages[12].Name = "M";
		GameManager.AA.Stages[12].Unlock = false;
		
		GameManager.AA.Stages[13].IdWorld = 4;
		GameManager.AA.Stages[13].Id = 14;
		GameManager.AA.Stages[13].Name = "N";
		GameManager.AA.Stages[13].Unlock = false;
		
		GameManager.AA.Stages[14].IdWorld = 4;
		GameManager.AA.Stages[14].Id = 15;
		GameManager.AA.Stages[14].Name = "O";
		GameManager.AA.Stages[14].Unlock = false;
		
		GameManager.AA.Stages[15].IdWorld = 4;
		GameManager.AA.Stages[15].Id = 16;
		GameManager.AA.Stages[15].Name = "P";
		GameManager.AA.Stages[15].Unlock = false;
		
		GameManager.AA.Stages[16].IdWorld = 5;
		GameManager.AA.Stages[16].Id = 17;
		GameManager.AA.Stages[16].Name = "Q";
		GameManager.AA.Stages[16].Unlock = false;
		
		GameManager.AA.Stages[17].IdWorld = 5;
		GameManager.AA.Stages[17].Id = 18;
		GameManager.AA.Stages[17].Name = "R";
		GameManager.AA.Stages[17].Unlock = false;
		
		GameManager.AA.Stages[18].IdWorld = 5;
		GameManager.AA.Stages[18].Id = 19;
		GameManager.AA.Stages[18].Name = "S";
		GameManager.AA.Stages[18].Unlock = false;
		
		GameManager.AA.Stages[19].IdWorld = 5;
		GameManager.AA.Stages[19].Id = 20;
		GameManager.AA.Stages[19].Name = "T";
		GameManager.AA.Stages[19].Unlock = false;
		
		GameManager.AA.Stages[20].IdWorld = 6;
		GameManager.AA.Stages[20].Id = 21;
		GameManager.AA.Stages[20].Name = "U";
		GameManager.AA.Stages[20].Unlock = false;
		
		GameManager.AA.Stages[21].IdWorld = 6;
		GameManager.AA.Stages[21].Id = 22;
		GameManager.AA.Stages[21].Name = "V";
		GameManager.AA.Stages[21].Unlock = false;
		
		GameManager.AA.Stages[22].IdWorld = 6;
		GameManager.AA.Stages[22].Id = 23;
		GameManager.AA.Stages[22].Name = "W";
		GameManager.AA.Stages[22].Unlock = false;
		
		GameManager.AA.Stages[23].IdWorld = 6;
		GameManager.AA.Stages[23].Id = 24;
		GameManager.AA.Stages[23].Name = "X";
		GameManager.AA.Stages[23].Unlock = false;
		
		GameManager.AA.Stages[24].IdWorld = 7;
		GameManager.AA.Stages[24].Id = 25;
		GameManager.AA.Stages[24].Name = "Y";
		GameManager.AA.Stages[24].Unlock = false;
		
		GameManager.AA.Stages[25].IdWorld = 7;
		GameManager.AA.Stages[25].Id = 26;
		GameManager.AA.Stages[25].Name = "Z";
		GameManager.AA.Stages[25].Unlock = false;
		
		GameManager.AA.Stages[26].IdWorld = 7;
		GameManager.AA.Stages[26].Id = 27;
		GameManager.AA.Stages[26].Name = "AA";
		GameManager.AA.Stages[26].Unlock = false;
		
		GameManager.AA.Stages[27].IdWorld = 7;
		GameManager.AA.Stages[27].Id = 28;
		GameManager.AA.Stages[27].Name = "AB";
		GameManager.AA.Stages[27].Unlock = false;
		
		GameManager.AA.Stages[28].IdWorld = 7;
		GameManager.AA.Stages[28].Id = 29;
		GameManager.AA.Stages[28].Name = "AC";
		GameManager.AA.Stages[28].Unlock = false;
	}
}
