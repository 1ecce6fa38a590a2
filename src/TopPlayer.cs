/*
 * Fills one leaderboard row; for example, place 3 with score 500 shows as "3." and "500".
 */
using UnityEngine;
using UnityEngine.UI;

public class TopPlayer : MonoBehaviour {

	public Text placeText;
	public Text nameText;
	public Text scoreText;


	public void SetupUI(int place,string name,int score){
		placeText.text = place+".";
		nameText.text=name;
		scoreText.text=score.ToString ();
	}



}
