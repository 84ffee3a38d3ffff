using UnityEngine;

using AssemblyCSharp;
using SquashAICommon;

/// <summary>
/// Turns the player selection screen on every time this screen is enabled.
/// </summary>
public class SelectionScreenController : MonoBehaviour {

    public GameObject PlayerSelectionScreen;
	// Use this for initialization
	void OnEnable () {
        PlayerSelectionScreen.SetActive(true);
	}
	
    void Start()
    {
        
    }
	// Update is called once per frame
	void Update () {
	
	}
}
