/// <summary>
/// What DialogController does with a dialog already showing when another one opens.
/// </summary>
public enum DialogShow
{
    STACK,
    DERIVE,
    REPLACE_CURRENT,
    SHOW_PREVIOUS
}
