using UnityEngine;

public class QuitGame : MonoBehaviour {

	// Update is called once per frame
	void Update ()
    {
        // On Android the Escape key is the back button, so back goes to UIMain's quit or
        // main-screen handler.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIMain.QuitGameOrEnterMainGameScreen();
        }
	}
}
