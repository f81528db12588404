/*
 * Lets the player share a finished level: a button click posts the level name, its target time and
 * the move count to a web server, and the server's reply names an image that is then offered in a
 * Facebook share dialog. The child Text shows progress and outcome, and the button stays disabled
 * while a share is underway. The dialog's result arrives through a static event subscribed only
 * while this component is enabled, so every enabled subscriber reacts to each completed dialog.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;
using UnityEngine.UI;

public class FacebookShare : MonoBehaviourGUI
{
	Text label;
	Button button;

	void OnEnable()
	{
		FacebookManager.shareDialogSucceededEvent += shareDialogSucceededEvent;
	}

	void OnDisable()
	{
		FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent;
	}

	void Start () 
	{
		label = gameObject.GetComponentInChildren<Text> ();
		button = gameObject.GetComponent<Button>();
		button.onClick.AddListener (delegate { InitFacebook(); });
	}

	public void InitFacebook()
	{
		label.text = "Sharing...";
		// Disabling the button blocks a second upload; it is turned back on only when the upload
		// fails or the server answers with an error.
		button.enabled = false;
		StartCoroutine (CreateImage ());
	}

	IEnumerator CreateImage()
	{
		WWWForm postForm = new WWWForm ();
		string name = GameManager.AA.CurrentLevelName;
		// The level's TargetTime is formatted as minutes, seconds and milliseconds: 83.4567 gives
		// "1:23.456".
		string time = FloatToTime (GameManager.AA.Levels [GameManager.AA.CurrentLevelID].TargetTime, "#0:00.000");
		var steps = GameManager.AA.Moves;
		postForm.AddField ("levelName", name);
		postForm.AddField ("time", time);
		postForm.AddField ("steps", steps);
		WWW share = new WWW ("http://www.studio.example/pla_share.php", postForm);
		// Yielding the request suspends the coroutine until it finishes, so error and text are
		// read only after completion.
		yield return share;
		if (share.error == null)
		{
			// A reply containing "Error" counts as failure; any other reply is taken as the
			// uploaded image's file name and appended to the uploads path. After a successful
			// hand-off the button stays disabled.
			if (share.text.Contains ("Error"))
			{
				label.text = "Error";
				button.enabled = true;
			} else
				Share("http://www.studio.example/uploads/" + share.text);
			Debug.Log (share.text);
		}
		else
		{
			label.text = "Error";
			button.enabled = true;
			Debug.Log("Error during upload: " + share.error);
		}
	}

	void Share (string imageURL)
	{
		var description = "I just finished " + GameManager.AA.CurrentLevelName + "!!! Can you beat me??? (Y)";
		var parameters = new Dictionary<string,object>();
		// The same link serves as both the content and the image of the post.
		parameters.Add( "contentURL",imageURL );
		parameters.Add( "title","PepeLine Adventures" );
		parameters.Add( "imageURL",imageURL );
		parameters.Add( "description", description );

		FacebookAndroid.showFacebookShareDialog( parameters);
	}

	void shareDialogSucceededEvent( string postId )
	{
		// Any non-empty post id is shown as OK; null or empty is shown as Error.
		if (postId != null && postId != string.Empty)
			label.text = "OK";
		else
			label.text = "Error";
		Debug.Log( "dialogCompletedWithUrlEvent: " + postId );
	}

	/// <summary>
	/// Formats a duration in seconds by the named pattern, and an unknown pattern returns an empty
	/// string. Every part is floored, so values truncate: 59.999 with "#0:00.00" gives "0:59.99".
	/// Minutes are not capped: 3725 with "#0:00" gives "62:05".
	/// </summary>
	public string FloatToTime (float toConvert, string format)
    {
        string ret = string.Empty;
        switch (format)
        {
          case "00.0":
              // Patterns without a colon keep only the seconds within the minute and drop whole
              // minutes, joining the fraction with a colon: 83.5 with "00.0" gives "23:5".
              ret = string.Format("{0:00}:{1:0}", (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 10) % 10));
              break;
          case "#0.0":
              ret = string.Format("{0:#0}:{1:0}", (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 10) % 10));
              break;
          case "00.00":
              ret = string.Format("{0:00}:{1:00}", (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 100) % 100));
              break;
          case "00.000":
              ret = string.Format("{0:00}:{1:000}", (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 1000) % 1000));
              break;
          case "#00.000":
              ret = string.Format("{0:#00}:{1:000}", (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 1000) % 1000));
              break;
          case "#0:00":
              ret = string.Format("{0:#0}:{1:00}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60));
              break;
          case "#00:00":
              ret = string.Format("{0:#00}:{1:00}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60));
              break;
          case "#00:00:00":
              ret = string.Format("{0:#00}:{1:00}:{2:00}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 100) % 100));
	              break;
          case "0:00.0":
              ret = string.Format("{0:0}:{1:00}.{2:0}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 10) % 10));
	              break;
          case "#0:00.0":
              ret = string.Format("{0:#0}:{1:00}.{2:0}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 10) % 10));
	              break;
          case "0:00.00":
              ret = string.Format("{0:0}:{1:00}.{2:00}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 100) % 100));
              break;
          case "#0:00.00":
              ret = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 100) % 100));
              break;
          case "0:00.000":
              ret = string.Format("{0:0}:{1:00}.{2:000}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 1000) % 1000));
              break;
          case "#0:00.000":
              ret = string.Format("{0:#0}:{1:00}.{2:000}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), (Mathf.Floor(toConvert * 1000) % 1000));
              break;
        }
        return ret;
    }
}
