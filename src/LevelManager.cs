using UnityEngine;

/// <summary>
/// The level the player chose in the menu; the race scene reads its number.
/// </summary>
public class Level
{
    public int LevelNumber;
}

public class LevelManager
{
    public Level currentLevel = new Level();

    #region Singleton
    private static LevelManager _instance;

    private LevelManager()
    {
        // A new player starts with level 0 open, which Win's unlock rule needs.
        if (PlayerPrefs.GetInt("OpenLevels") == 0)
            PlayerPrefs.SetInt("OpenLevels", 1);
    }

    public static LevelManager Instance
    {
        get
        {
            // Created on first access and reused afterwards.
            if (_instance == null)
            {
                _instance = new LevelManager();
            }
            return _instance;
        }
    }
    #endregion
}
