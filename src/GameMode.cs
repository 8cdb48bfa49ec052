/// <summary>
/// The four ways to play, chosen on the menu (Teach on a first launch) and kept by GameModeSave.
/// </summary>
public enum GameMode
{
    CHALLENGE,
    TIME,
    PROP,
    Teach
}
