/*
 * On VS_Animation_Done, hides its own GameObject and activates GoldCoin.
 */
using UnityEngine;

public class VSAnimObserver : MonoBehaviour 
{
	public GameObject GoldCoin;
	public void VS_Animation_Done()
	{
		gameObject.SetActive(false);
		GoldCoin.SetActive(true);
	}
}
