/// <summary>
/// Music tracks a scene may name.
/// </summary>
public static class Music
{
    public enum Type
    {
        None
    }
}
