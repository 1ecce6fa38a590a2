using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The letter wheel: one SymbolObject tile per letter, around a circle.
/// </summary>
public class Pan : MonoBehaviour
{
    public static Pan instance;

    public SymbolObject symbolPrefab;
    public float radius = 1.5f;
    public List<SymbolObject> symbols = new List<SymbolObject>();

    string panWord = string.Empty;
    string lettersQueue = string.Empty;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The wheel holds each letter as many times as the answer that needs it most.
    /// </summary>
    public void Load(string[] answers)
    {
        foreach (string answer in answers)
        {
            string rest = panWord;
            foreach (char letter in answer)
            {
                int index = rest.IndexOf(letter);
                if (index >= 0)
                    rest = rest.Remove(index, 1);
                else
                    panWord += letter;
            }
        }

        List<char> letters = new List<char>(panWord);
        while (letters.Count > 0)
        {
            int index = Random.Range(0, letters.Count);
            lettersQueue += letters[index];
            letters.RemoveAt(index);
        }

        for (int i = 0; i < lettersQueue.Length; i++)
        {
            float angle = Mathf.PI / 2 - i * 2 * Mathf.PI / lettersQueue.Length;
            SymbolObject symbol = Instantiate(symbolPrefab, transform);
            symbol.transform.position = transform.position + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * radius;
            symbol.textObject.text = lettersQueue[i].ToString();
            symbols.Add(symbol);
        }
    }

    public string GetPanWord()
    {
        return panWord;
    }

    /// <summary>
    /// The letters in their order on the wheel.
    /// </summary>
    public string GetLettersQueue()
    {
        return lettersQueue;
    }
}
