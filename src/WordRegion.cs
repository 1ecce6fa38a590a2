using System;
using System.Collections.Generic;
using CoreGameWords;
using UnityEngine;

/// <summary>
/// The word grid: one line per answer of the level. Answers and bonus words are separated by '|'
/// in the level pack.
/// </summary>
public class WordRegion : MonoBehaviour
{
    public static WordRegion instance;

    public LineWord lineWordPrefab;
    public Compliment compliment;
    public float lineSpacing = 1f;
    /// <summary>
    /// Lines shown at a time when stage levels are on; otherwise all lines form one stage.
    /// </summary>
    public int linesPerStage = 4;

    public event Action OnCompletedEvent;

    public List<LineWord> lines = new List<LineWord>();
    public List<string> extraWords = new List<string>();

    /// <summary>
    /// Set by the tutorial: while not empty, only this word is taken.
    /// </summary>
    public string wordMask { get; set; }

    int stageSize;
    int stage;

    void Awake()
    {
        instance = this;
    }

    public void Load(GameLevel gameLevel, bool restoreProgress)
    {
        string[] answers = gameLevel.words.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        extraWords.AddRange(gameLevel.bonusWords.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
        stageSize = ConfigController.Instance.StageLevelsEnabled() ? linesPerStage : answers.Length;

        for (int i = 0; i < answers.Length; i++)
        {
            LineWord line = Instantiate(lineWordPrefab, transform);
            line.transform.localPosition = new Vector3(0, -(i % stageSize) * lineSpacing, 0);
            line.SetAnswer(answers[i]);
            lines.Add(line);
        }
        Pan.instance.Load(answers);

        // Saved progress holds the answers and bonus words already found in this level.
        if (restoreProgress)
        {
            foreach (string word in GameController.Instance.GetLevelProgress())
            {
                LineWord line = lines.Find(l => l.answer == word);
                if (line != null)
                    line.Show();
                else if (extraWords.Contains(word))
                    ExtraWord.instance.extraWords.Add(word);
            }
        }
        ShowStage(0);
    }

    /// <summary>
    /// A word formed on the wheel.
    /// </summary>
    public void CheckAnswer(string word)
    {
        if (!string.IsNullOrEmpty(wordMask) && word != wordMask)
            return;

        int index = lines.FindIndex(l => l.answer == word);
        WordsAnalyticsForML.GameTryWordEvent(word, index >= 0, index);
        if (index >= 0)
        {
            if (lines[index].isShown)
                return;
            Found(index);
        }
        else if (extraWords.Contains(word) && ExtraWord.instance.Add(word))
        {
            SaveProgress();
            if (Prefs.extraProgress == Prefs.extraTarget)
                compliment.ShowPrizeCompliment();
        }
    }

    /// <summary>
    /// The hint button: for HintCost coins opens the first hidden letter of the first line not yet
    /// found on the shown stage. With too few coins it offers the running starter pack, else the shop.
    /// </summary>
    public void Hint()
    {
        int cost = ConfigController.Instance.HintCost;
        if (CurrencyController.GetBalance() < cost)
        {
            bool starterPack = ConfigController.Instance.starterPackOnHintButton
                && !string.IsNullOrEmpty(CPlayerPrefs.GetString("starterPackRemainingDate")) && !StarterPackDialog.IsStarterPackEnded();
            DialogController.instance.ShowDialog(starterPack ? DialogType.StarterPack.ToString() : "Shop");
            return;
        }
        LineWord line = StageLines(stage).Find(l => !l.isShown);
        if (line == null)
            return;
        CurrencyController.CreditBalance(-cost, CurrencyController.REASON.unknow, "Hint");
        int index = lines.IndexOf(line);
        WordsAnalyticsForML.GameHintEvent(index, line.ShowHint());
        if (line.hintLetters == line.answer.Length)
            Found(index);
    }

    // A right answer, or a line whose letters the hints opened.
    void Found(int index)
    {
        lines[index].Show();
        int lineStage = index / stageSize;
        ShowStage(lineStage);
        SaveProgress();
        if (ConfigController.Instance.StageLevelsEnabled() && StageLines(lineStage).TrueForAll(l => l.isShown))
            compliment.ShowStage(" " + (lineStage + 1));
        else
            compliment.ShowRandom();
        if (lines.TrueForAll(l => l.isShown) && OnCompletedEvent != null)
            OnCompletedEvent();
    }

    List<LineWord> StageLines(int value)
    {
        return lines.GetRange(value * stageSize, Math.Min(stageSize, lines.Count - value * stageSize));
    }

    void SaveProgress()
    {
        List<string> results = lines.FindAll(l => l.isShown).ConvertAll(l => l.answer);
        results.AddRange(ExtraWord.instance.extraWords);
        GameController.Instance.SaveLevelProgress(results);
    }

    /// <summary>
    /// The letters of all answers.
    /// </summary>
    public int GetDifficulty()
    {
        int letters = 0;
        foreach (LineWord line in lines)
            letters += line.answer.Length;
        return letters;
    }

    public void TryScrollStageLeft()
    {
        if (stage > 0)
            ShowStage(stage - 1);
    }

    public void TryScrollStageRight()
    {
        if ((stage + 1) * stageSize < lines.Count)
            ShowStage(stage + 1);
    }

    void ShowStage(int value)
    {
        stage = value;
        for (int i = 0; i < lines.Count; i++)
            lines[i].gameObject.SetActive(i / stageSize == stage);
    }
}
