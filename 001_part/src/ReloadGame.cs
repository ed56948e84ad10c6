using UnityEngine;

public class ReloadGame : MonoBehaviour
{
    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update ()
    {
        // Waits until level loading finishes, then runs once.
        if (!Application.isLoadingLevel)
        {
            enabled = false;
            Main.LoadGame();
            GUIManager.EnableGUI(eGUIName.GAME_HUD, null, null, false, true);
        }        
	}
}
