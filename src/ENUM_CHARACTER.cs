/// <summary>
/// The player characters; NORMAL is the default "ChaNormal".
/// </summary>
public enum ENUM_CHARACTER
{
    NORMAL,
    PIRATE,
    WARRIOR,
    NINJA,
    PANDA,
    NOMOUTH,
    SHEEP
}
