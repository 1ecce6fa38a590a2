using System;

/// <summary>
/// A dialog the level screen queues at level lvl (1-based).
/// </summary>
[Serializable]
public class DialogConfig
{
    public DialogType dialog;
    public int lvl;
}
