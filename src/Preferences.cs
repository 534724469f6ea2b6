using UnityEngine;

#if UNITY_2020_1_OR_NEWER
using TMPro;
#endif
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Preferences : MonoBehaviour
{
    static Preferences _instance;
    private int _sound = 1, _score;
    private int _Level = 1;
    private int _LevelUnlock = 1;
    Preferences()
    {
        Load();
    }

    public static Preferences Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Preferences();
            }

            return _instance;
        }
    }

    private void Load()
    {
        _sound = PlayerPrefs.GetInt("_sound", 1);
        _Level = PlayerPrefs.GetInt("_Level", 1);
        _LevelUnlock = PlayerPrefs.GetInt("_LevelUnlock");
        _score = PlayerPrefs.GetInt("_score");
    }

    private void Save()
    {
        PlayerPrefs.SetInt("_sound", _sound);
        PlayerPrefs.SetInt("_Level", _Level);
        PlayerPrefs.SetInt("_LevelUnlock", _LevelUnlock);
        PlayerPrefs.SetInt("_score", _score);
    }

    public void Reset()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Load();
    }



    public int Sound
    {
        get
        {
            return _sound;
        }

        set
        {
            _sound = value;
            Save();
        }
    }

    public int Level
    {
        get
        {
            return _Level;
        }

        set
        {
            _Level = value;
            Save();
        }
    }

    public int UnlockLevel
    {
        get
        {
            return _LevelUnlock;
        }

        set
        {
            _LevelUnlock = value;
            Save();
        }
    }


    public int Score
    {
        get
        {
            return _score;
        }

        set
        {
            _score = value;
            Save();
        }
    }
}
