using UnityEngine;
using UnityEngine.SceneManagement;

public class Pupul : MonoBehaviour
{
    // Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
        // Pressing A jumps to the World scene from wherever this is placed.
        if (Input.GetKeyDown(KeyCode.A)) {
            SceneManager.LoadScene("World");
        }
    }
}
