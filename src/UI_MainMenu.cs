using UnityEngine;

public class UI_MainMenu : MonoBehaviour
{
	public Texture BackGround;
    
	// Use this for initialization
	void Start ()
    {
        // Switches to the "game" scene on the first frame, so this menu is never shown for long.
        Application.LoadLevel("game");
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
