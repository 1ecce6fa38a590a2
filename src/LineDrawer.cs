/*
 * Reads the mouse or first touch each frame, keeps the tapped or dragged tiles in order, and joins
 * their letters into a word for WordRegion.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a word from the wheel's tiles: a drag across them, or (click mode) one tap per letter
/// and a second tap on the last letter.
/// </summary>
public class LineDrawer : MonoBehaviour
{
    public static LineDrawer instance;
    public static bool panEnabled = true;
    public static bool clickModeEnabled = true;

    public float symbolRadius = 0.5f;
    public bool clickMode;

    List<SymbolObject> selected = new List<SymbolObject>();
    bool dragged;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // The pointer is mapped into world space so it can be compared with tile positions.
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The first tile within symbolRadius of the pointer counts as hit; this can be null.
        SymbolObject symbol = Pan.instance.symbols.Find(s => Vector3.Distance(s.transform.position, point) < symbolRadius);

        if (Input.GetMouseButtonDown(0))
        {
            dragged = false;
            // clickMode is only true while something is selected, so the last element always
            // exists here.
            if (symbol != null && clickMode && symbol == selected[selected.Count - 1])
                Submit();
            else if (symbol != null && !selected.Contains(symbol))
                Select(symbol);
        }
        else if (Input.GetMouseButton(0))
        {
            // A drag only extends a selection that a press began, and it never adds a tile twice.
            if (panEnabled && symbol != null && selected.Count > 0 && !selected.Contains(symbol))
            {
                Select(symbol);
                dragged = true;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // After a drag, or when click mode is off, release submits; a plain tap keeps the
            // selection and enters click mode.
            if (dragged || !clickModeEnabled)
                Submit();
            else
                clickMode = selected.Count > 0;
        }
    }

    void Select(SymbolObject symbol)
    {
        symbol.Activate();
        selected.Add(symbol);
    }

    void Submit()
    {
        string word = string.Empty;
        foreach (SymbolObject s in selected)
            word += s.textObject.text;
        // The tiles are cleared before the check, so the wheel resets even when the word is
        // rejected.
        OnClearClick();
        // A single letter is never checked as an answer.
        if (word.Length > 1)
            WordRegion.instance.CheckAnswer(word);
    }

    public void OnClearClick()
    {
        foreach (SymbolObject s in selected)
            s.Deactivate();
        selected.Clear();
        clickMode = false;
    }
}
