/*
 * A persistent object that survives scene loads and picks the player prefab at startup. It uses
 * the saved LastCharacter name if one exists, and ChaNormal otherwise.
 */
using UnityEngine;

public class GameModeSave : MonoBehaviour
{
    public GameMode nowGameMode;

    public GameObject playerPrefab;

    public GameObject[] prefabs;

    // Start is called before the first frame update
    private void Start()
    {
        DontDestroyOnLoad(gameObject);

        IniCharacter();

    }

    void IniCharacter()
    {
        // ChaNormal is stored as 1 on every start.
        PlayerPrefs.SetInt("ChaNormal", 1);

        if (!PlayerPrefs.HasKey("LastCharacter"))
        {
            playerPrefab = GetPlayerPrefab("ChaNormal");
        }
        else
        {
            playerPrefab = GetPlayerPrefab(PlayerPrefs.GetString("LastCharacter"));
        }
    }

    /// <summary>
    /// Maps a character name to prefabs[0] through prefabs[5] in a fixed order. Any other name
    /// returns null, so an unknown saved LastCharacter leaves playerPrefab null.
    /// </summary>
    public GameObject GetPlayerPrefab(string _str)
    {
        switch (_str)
        {
            case "ChaNormal":
                return prefabs[0];

            case "ChaPirate":
                return prefabs[1];

            case "ChaWarrior":
                return prefabs[2];

            case "ChaNinja":
                return prefabs[3];

            case "ChaPanda":
                return prefabs[4];

            case "ChaNoMouth":
                return prefabs[5];
        }

        return null;
    }
}
