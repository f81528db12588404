/*
 * Runs the intro screen. Awake picks a quality level on devices without shadow support and sets up
 * the GUI animation system. Start shows a random background and, when online, starts Play Games
 * and Firebase email sign-in. It then subscribes to Firebase messaging and waits timeShowingIntro
 * seconds. If both a Firebase user id and a Play Games player id arrived during the wait and
 * FirstPlay is still 0, DataBase_Load reads saved progress and offers it in a panel; otherwise
 * ShowNextScene runs at once. The panel buttons either discard the data or copy it into
 * GameManager.AA, and then ShowNextScene saves and loads nextScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Auth;
using Firebase.Messaging;
using Firebase.Unity.Editor;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Database;
using Firebase.Extensions;

public class Intro : MonoBehaviour {
    public string nextScene;

    public int timeShowingIntro = 5;

    public Sprite[] backgrounds;

    public Image panel;

    public GameObject gameProgressPanel;
    public GameObject loading;

    public Button cancelProgress;
    public Button okProgress;

    private GameAATemp data;

    // Firebase
    private string email = "player@mail.example";
    private string password = "YOUR_FIREBASE_PASSWORD";
    /// <summary>
    /// Both ids stay empty until their sign-in callbacks fill them, and Start only checks them
    /// once, after the wait.
    /// </summary>
    private string playerId = string.Empty;
    private string userId = string.Empty;
    
    private void OnEnable() {
        // Paired with the removal in OnDisable, so the handler only runs while this component is
        // enabled.
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
    }
	
	private void OnDisable()
	{
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
	}

    private void OnDestroy() {
        // The messaging handlers are added in Start and removed only on destroy, so they stay
        // attached while the component is disabled.
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
    }
	
	void authenticationSucceededEvent( string param )
	{
        // The player id from the Play Games event is the second key of the cloud save path.
        playerId = param;
        Debug.Log("authenticationSucceededEvent: " + param);
	}
    
	void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		try
		{
			if (!SystemInfo.supportsShadows)
			{
				// Runs only without shadow support; a width of 800 gets level 0 and a width of
				// 1280 gets level 1.
				if (Screen.width <= 854)
				{
					QualitySettings.SetQualityLevel(0);
				}
				else
				{
					QualitySettings.SetQualityLevel(1);
				}
			}
		}
		catch
		{
			Debug.LogWarning("Can't set quality settings");
		}

        if (enabled) {
            GUIAnimSystem.Instance.m_AutoAnimation = false;
            GUIAnimSystem.Instance.m_GUISpeed = 4;
        }
	}

    private IEnumerator Start() {
        // Disable Game Progress Panel
        gameProgressPanel.SetActive(false);
        loading.SetActive(true);

        // Setup Listeners
        cancelProgress.onClick.AddListener(() => {
            // Listeners are added in code each time Start runs, not in the Inspector.
            CancelProgress();
        });
        okProgress.onClick.AddListener(() => {
            RestoreData();
        });

        // Play Games Service, verifico se è presente la connessione
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            // Authenticate Background Player, verifico se è già autenticato non rieseguo la procedura
            if (GameManager.AA.ShowGPS && !PlayGameServices.isSignedIn()) {
                // Authenticate Player
                PlayGameServices.authenticate();
            }

            // Firebase Auth
            FirebaseAuth();
        }

        // Change Background
        int rand = UnityEngine.Random.Range(0, backgrounds.Length);
        // Random.Range with int bounds excludes the maximum, so the index stays inside the array;
        // an empty array makes this indexing fail.
        panel.sprite = backgrounds[rand];

        // Firebase Messaging
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;

        // attendo n° secondi...
        yield return new WaitForSeconds(timeShowingIntro);
        // Database Load Data Progress
        if (userId != string.Empty && playerId != string.Empty && PlayerPrefs.GetInt("FirstPlay") == 0) {
            // FirstPlay reads 0 until ShowNextScene sets it to 1, so the offer is only made before
            // the first completed pass through ShowNextScene.
            DataBase_Load();
        } else {
            ShowNextScene();
        }
    }

    private void FirebaseAuth() {
        Firebase.Auth.FirebaseAuth auth = Firebase.Auth.FirebaseAuth.DefaultInstance;
        // The callback runs on the main thread, where Start reads userId.
        auth.SignInWithEmailAndPasswordAsync(email, password).ContinueWithOnMainThread((task => {
            // On cancel or fault userId stays empty, so Start skips the cloud load.
            if (task.IsCanceled) {
                Debug.LogError("SignInWithEmailAndPasswordAsync was canceled.");

                return;
            }
            if (task.IsFaulted) {
                Debug.LogError("SignInWithEmailAndPasswordAsync encountered an error: " + task.Exception);

                return;
            }

            Firebase.Auth.FirebaseUser newUser = task.Result;
            Debug.LogFormat("User signed in successfully: {0} ({1})", newUser.DisplayName, newUser.UserId);
            userId = newUser.UserId;
        }));
    }

    // Caricamento Dati
    public void DataBase_Load() {
        // Set up the Editor before calling into the realtime database.
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://game-database.example/");

        // Reads the node users/userId/playerId; every outcome except usable JSON continues
        // straight to the next scene.
        FirebaseDatabase.DefaultInstance.GetReference("users").Child(userId).Child(playerId).GetValueAsync().ContinueWithOnMainThread(task => {
            if (task.IsFaulted || task.IsCanceled) {
                // Handle the error...
                Debug.Log("Task Failed");
                ShowNextScene();
            } else if (task.IsCompleted) {
                string json = task.Result.GetRawJsonValue();
                // Null or empty JSON means no saved progress, so no panel is shown.
                if (json != null && json != string.Empty) {
                    // The panel is shown from the callback, which runs on the Unity main thread.
                    data = JsonUtility.FromJson<GameAATemp>(json);
                    // show panel
                    ShowProgressPanel();
                } else {
                    ShowNextScene();
                }
                Debug.Log("Task Completed Correctly");
            } else {
                ShowNextScene();
            }
        });
    }

    private void ShowProgressPanel() {
        loading.SetActive(false);
        gameProgressPanel.SetActive(true);

        GUIAnimSystem.Instance.MoveInAll();
    }

    private void CancelProgress() {
        GUIAnimSystem.Instance.MoveOutAll();
        
        // The half-second delay lets the move-out animation run before the scene switch.
        Invoke("ShowNextScene", 0.5f);
    }

    private void RestoreData() {
        GUIAnimSystem.Instance.MoveOutAll();

        // data stays null when nothing was loaded, so the player just moves on with local
        // progress.
        if (data == null) {
            Invoke("ShowNextScene", 0.5f);

            return;
        }
        // The loaded values replace the current ones wholesale, including the Stages and Islands
        // lists.
        GameManager.AA.AvailableHints = data.AvailableHints;
        GameManager.AA.TotalStars = data.TotalStars;
        GameManager.AA.TotalMedals = data.TotalMedals;
        GameManager.AA.TotalLevels = data.TotalLevels;
        GameManager.AA.Stages = data.Stages;
        GameManager.AA.Islands = data.Islands;
        GameManager.AA.LevelProps = data.LevelProps;
        GameManager.AA.AdFree = data.AdFree;

        Invoke("ShowNextScene", 0.5f);
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token) {
        Debug.Log("Received Registration Token");
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e) {
        Debug.Log("Received a new message from: " + e.Message.From);
    }
    
    private void ShowNextScene() {
        // Only null is rejected; an empty name reaches LoadSceneAsync.
        if (nextScene != null) {
            loading.SetActive(true);
            gameProgressPanel.SetActive(false);

            // Set Supports SHADOW
            GameManager.AA.SupportsShadow = SystemInfo.supportsShadows;
            GameManager.AA.GoToTheShop = false;

            // Fix Unlock Island
            GameManager.AA.Islands[1].RequiredStars = 120;
            GameManager.AA.Islands[2].RequiredStars = 260;
            GameManager.AA.Islands[3].RequiredStars = 430;
            GameManager.AA.Islands[4].RequiredStars = 660;

            PlayerPrefs.SetInt("FirstPlay", 1);

            if (!PlayerPrefs.HasKey("StarterPackTimer")) {
                // Stores the current time as ticks only when the key is missing, so the first
                // value is kept.
                PlayerPrefs.SetString("StarterPackTimer", System.DateTime.Now.Ticks.ToString());
            }

            DataManager.Save();

            SceneManager.LoadSceneAsync(nextScene);
        } else {
            Debug.LogWarning("Don't have write Scene name to load.");
        }
    }
}
