/*
 * Shows an integer in the Text component on the same object; each set of Number rewrites the text,
 * and Awake applies defaultValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class CTextNumber : MonoBehaviour {
	public int defaultValue = 0;
	private int number;

	public int Number
	{
		get { return number; }
		set 
		{
			number = value;
			UpdateUI();
		}
	}

	private void Awake()
	{
		Number = defaultValue;
	}

	//turn amount into text
	private void UpdateUI()
	{
		Text text = GetComponent<Text>();
		text.text = Number.ToString();
	}
}
