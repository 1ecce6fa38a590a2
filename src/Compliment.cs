/*
 * Shows a localized message and plays its Show animation, drawing random compliments from a pool
 * that empties before it refills, so none repeats within a cycle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Compliment : MonoBehaviour
{
	public Animator anim;
	public Text textField;
	public string[] compliments;
	public string prizeBoxCompliment;
	public string stageCompleted;

	List<string> mixedCompliments = new List<string> ();

	void Start()
	{

	}

	void Update()
	{

	}

	public void ShowRandom()
	{
		if (mixedCompliments.Count == 0)
		{
			mixedCompliments = compliments.ToList ();
		}

		int index = Random.Range(0, mixedCompliments.Count);
		string compliment = mixedCompliments.ElementAt (index);
		// Removing the pick keeps it out until the pool refills.
		mixedCompliments.RemoveAt (index);

		Show(compliment);
	}

	public void ShowPrizeCompliment()
	{
		Show (prizeBoxCompliment);
	}

	public void ShowStage(string additionalValue)
	{
		Show (stageCompleted, null, additionalValue);
	}

	void Show(string complimentID, string[] args = null, string additionalValue = "")
	{
		gameObject.SetActive (true);

		// additionalValue is appended after the language lookup, so it is shown untranslated.
		textField.text = SCore.LanguageManager.Get(complimentID, args) + additionalValue;
		anim.Play ("Show");
	}
}
