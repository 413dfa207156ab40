/*
 * Holds the player's persistent state: best radius, money, selected character, ad count, play and
 * in-game counters, audio flags and owned characters, all backed by ObscuredPrefs. The static
 * field creates the single instance. Its constructor marks character 1 owned on first run, loads
 * every value through LoadData, then increments PlayCount. Most setters write their key and save
 * at once. IsBGMOn and IsEffectOn write without saving, and InGameCount changes memory only.
 * AudioManager reads the audio flags and loadData from here.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class DataManager
{
    /// <summary>
    /// Created by the field initializer, so the constructor's prefs reads run when the class is
    /// first used; the getter's null branch only matters if this field is cleared.
    /// </summary>
    private static DataManager instance = new DataManager();
    public static DataManager Instance
    {
        //DataManager Script 인스턴스화 
        get
        {
            if (instance == null)
            {
                instance = new DataManager();
            }
            return instance;
        }
    }

    private float bestRadius; //DataManager 의 BestRadius 함수를 사용해서 외부에서 접근가능
    private int playCount; //dataManager 의 playCount 함수를 사용해서 외부에서 접근가능
    private int inGameCount; // dataManager 의 함수 inGameCount 를 사용해서 외부에서 접근가능 
    private int freecoinFirst; //dataManager 의 함수 FreecoinFirst 를 사용해서 외부에서 접근가능
    private int gotchaFirst; 
    /// <summary>
    /// Money, ad count and character id are held as ObscuredInt values, while the other counters
    /// are plain fields.
    /// </summary>
    private ObscuredInt adsCount; //dataManager 의 함수 AdsCount 를 사용해서 외부에서 접근가능
    private ObscuredInt money; //dataManager 의 함수 Money 를 사용해서 외부에서 접근가능
    private ObscuredInt curCharacterID; //dataManager 의 함수 CurCharacterID를 사용해서 외부에서 접근가능 
    private bool isBGMOn; 
    private bool isEffectOn;

    /// <summary>
    /// Becomes true at the end of LoadData and stays true afterwards.
    /// </summary>
    public bool loadData;
    /// <summary>
    /// Owned character ids from 1 to 31 in ascending order, rebuilt by each LoadData.
    /// </summary>
    public List<int> characterList;

    public bool crossMarketing;

    public AudioManager audioMgr;

    public DataManager()
    {
        loadData = false;
        characterList = new List<int>();
        crossMarketing = false;

        //저장 데이터가 없는 경우
        if (!ObscuredPrefs.HasKey("1"))
        {
            CurCharacterID = 1;            
            ObscuredPrefs.SetInt("1", 1);
            ObscuredPrefs.Save();
        }

        // Runs after the seeding above so characterList already contains 1.
        LoadData();
        // Incremented once per construction and saved: a stored 4 is loaded as 4, then 5 is
        // written.
        playCount++;
        ObscuredPrefs.SetInt("PlayCount", playCount);
        ObscuredPrefs.Save();
    }

    public ObscuredFloat BestRadius
    {
        get
        {
            // A zero best value reloads from prefs on every read, which also resets money, flags
            // and counters to stored values and rebuilds characterList.
            if (bestRadius == 0)
            {
                LoadData();
            }
            return bestRadius;
        }
        set
        {
            bestRadius = value;
            ObscuredPrefs.SetFloat("BestRadius", bestRadius);
            ObscuredPrefs.Save();
        }
    }
    
    /// <summary>
    /// Read-only; only the constructor changes this value.
    /// </summary>
    public ObscuredInt PlayCount
    {
        get
        {            
            return playCount;
        }
    }
    /// <summary>
    /// This setter does not write the InGameCount key that LoadData reads, so a value set here
    /// lives only in memory.
    /// </summary>
    public ObscuredInt InGameCount
    {
        get
        {
            return inGameCount;
        }
        set
        {
            inGameCount = value;
        }
    }
    public ObscuredInt Money
    {
        get
        {
            return money;
        }
        set
        {
            // Clamped to 0..10,000,000 before storing: setting -5 stores 0 and 10,000,050 stores
            // 10,000,000.
            money = Mathf.Clamp(value, 0, 10000000);
            ObscuredPrefs.SetInt("Money", money); //set 을 함수 BestRadius 에서 한 것과 같이 만들었다 
            ObscuredPrefs.Save();
        }
    }
    public ObscuredInt CurCharacterID
    {
        get
        {
            return curCharacterID;
        }
        set
        {
            curCharacterID = value;
            // Writes the value as given, with no check against characterList.
            ObscuredPrefs.SetInt("CharacterID", value);
            ObscuredPrefs.Save();
        }
    }
    public ObscuredInt AdsCount
    {
        get
        {
            return adsCount;
        }
        set
        {
            adsCount = value;
            ObscuredPrefs.SetInt("AdsCount", adsCount);
            ObscuredPrefs.Save();
        }
    }
    
    public int FreecoinFirst
    {
        get
        {
            return freecoinFirst;
        }
        set
        {
            freecoinFirst = value;
            ObscuredPrefs.SetInt("FreeCoinFirst", value);
            ObscuredPrefs.Save();
        }
    }

    public int GotchaFirst
    {
        get
        {
            return gotchaFirst;
        }
        set
        {
            gotchaFirst = value;
            ObscuredPrefs.SetInt("GotchaFirst", value);
            ObscuredPrefs.Save();
        }
    }

    public bool IsBGMOn
    {
        get
        {
            return isBGMOn;
        }
        // Writes 1 or 0 without calling Save, so the key is flushed by a later Save from another
        // setter.
        set
        {
            isBGMOn = value;
            if (value)
            {
                ObscuredPrefs.SetInt("BGMOn", 1);
            }
            else
            {
                ObscuredPrefs.SetInt("BGMOn", 0);
            }
        }
    }
    public bool IsEffectOn
    {
        get
        {
            return isEffectOn;
        }
        // Same as IsBGMOn: 1 or 0 is written to EffectOn without a Save call.
        set
        {
            isEffectOn = value;
            if (value)
            {
                ObscuredPrefs.SetInt("EffectOn", 1);
            }
            else
            {
                ObscuredPrefs.SetInt("EffectOn", 0);
            }
        }
    }

    /// <summary>
    /// Each key is read if present; otherwise a default is written and used: BestRadius 0, Money 0,
    /// CharacterID 1, BGMOn and EffectOn 1, PlayCount 0, InGameCount 0.
    /// </summary>
    private void LoadData()
    {
        //key 이름에 해당하는 값이 저장 데이터에 있다면
        if (ObscuredPrefs.HasKey("BestRadius"))
        {
            bestRadius = ObscuredPrefs.GetFloat("BestRadius");
        }
        else
        { //key 이름에 해당하는 값이 저장 데이터에 없다면
            ObscuredPrefs.SetFloat("BestRadius", 0);
            bestRadius = 0;
        }

        if (ObscuredPrefs.HasKey("Money"))
        {
            money = ObscuredPrefs.GetInt("Money");
        }
        else
        {
            ObscuredPrefs.SetInt("Money", 0);
            money = 0;
        }

        if (ObscuredPrefs.HasKey("CharacterID"))
        {
            curCharacterID = ObscuredPrefs.GetInt("CharacterID");
        }
        else
        {
            ObscuredPrefs.SetInt("CharacterID", 1);
            curCharacterID = 1;
        }

        if (ObscuredPrefs.HasKey("BGMOn"))
        {
            // Any stored value other than 1 counts as off.
            if (1 == ObscuredPrefs.GetInt("BGMOn"))
            {
                isBGMOn = true;
            }
            else
            {
                isBGMOn = false;
            }
        }
        else
        {
            // Missing audio keys default to on.
            ObscuredPrefs.SetInt("BGMOn", 1);
            isBGMOn = true;
        }


        if(ObscuredPrefs.HasKey("EffectOn"))
        {
            if (1 == ObscuredPrefs.GetInt("EffectOn"))
            {
                isEffectOn = true;
            }
            else
            {
                isEffectOn = false;
            }
        }
        else
        {
            ObscuredPrefs.SetInt("EffectOn", 1);
            isEffectOn = true;
        }

        if (ObscuredPrefs.HasKey("PlayCount"))
        {
            playCount = ObscuredPrefs.GetInt("PlayCount");
        }
        else
        {
            ObscuredPrefs.SetInt("PlayCount", 0);
            playCount = 0;
        }

        if (ObscuredPrefs.HasKey("InGameCount"))
        {
            inGameCount = ObscuredPrefs.GetInt("InGameCount");
        }
        else
        {
            ObscuredPrefs.SetInt("InGameCount", 0);
            inGameCount = 0;
        }


        // These go through the setters, so every load writes and saves both keys, with 1 as the
        // default when a key is absent.
        GotchaFirst = ObscuredPrefs.GetInt("GotchaFirst", 1);
        FreecoinFirst = ObscuredPrefs.GetInt("FreeCoinFirst", 1);
        // A missing key yields 0, and nothing is written back.
        adsCount = ObscuredPrefs.GetInt("AdsCount");

        // Cleared first so repeated loads do not add duplicate ids.
        characterList.Clear();
        // Key "n" holding 1 adds id n; a missing key or any other value leaves n out, and ids
        // above 31 are never read.
        if (ObscuredPrefs.HasKey("1") && 1 == ObscuredPrefs.GetInt("1"))
        {
            characterList.Add(1);            
        }
        if (ObscuredPrefs.HasKey("2") && 1 == ObscuredPrefs.GetInt("2"))
        {
            characterList.Add(2);
        }
        if (ObscuredPrefs.HasKey("3") && 1 == ObscuredPrefs.GetInt("3"))
        {
            characterList.Add(3);
        }
        if (ObscuredPrefs.HasKey("4") && 1 == ObscuredPrefs.GetInt("4"))
        {
            characterList.Add(4);
        }
        if (ObscuredPrefs.HasKey("5") && 1 == ObscuredPrefs.GetInt("5"))
        {
            characterList.Add(5);
        }
        if (ObscuredPrefs.HasKey("6") && 1 == ObscuredPrefs.GetInt("6"))
        {
            characterList.Add(6);
        }
        if (ObscuredPrefs.HasKey("7") && 1 == ObscuredPrefs.GetInt("7"))
        {
            characterList.Add(7);
        }
        if (ObscuredPrefs.HasKey("8") && 1 == ObscuredPrefs.GetInt("8"))
        {
            characterList.Add(8);
        }
        if (ObscuredPrefs.HasKey("9") && 1 == ObscuredPrefs.GetInt("9"))
        {
            characterList.Add(9);
        }
        if (ObscuredPrefs.HasKey("10") && 1 == ObscuredPrefs.GetInt("10"))
        {
            characterList.Add(10);
        }
        if (ObscuredPrefs.HasKey("11") && 1 == ObscuredPrefs.GetInt("11"))
        {
            characterList.Add(11);
        }
        if (ObscuredPrefs.HasKey("12") && 1 == ObscuredPrefs.GetInt("12"))
        {
            characterList.Add(12);
        }
        if (ObscuredPrefs.HasKey("13") && 1 == ObscuredPrefs.GetInt("13"))
        {
            characterList.Add(13);
        }
        if (ObscuredPrefs.HasKey("14") && 1 == ObscuredPrefs.GetInt("14"))
        {
            characterList.Add(14);
        }
        if (ObscuredPrefs.HasKey("15") && 1 == ObscuredPrefs.GetInt("15"))
        {
            characterList.Add(15);
        }
        if (ObscuredPrefs.HasKey("16") && 1 == ObscuredPrefs.GetInt("16"))
        {
            characterList.Add(16);
        }
        if (ObscuredPrefs.HasKey("17") && 1 == ObscuredPrefs.GetInt("17"))
        {
            characterList.Add(17);
        }
        if (ObscuredPrefs.HasKey("18") && 1 == ObscuredPrefs.GetInt("18"))
        {
            characterList.Add(18);
        }
        if (ObscuredPrefs.HasKey("19") && 1 == ObscuredPrefs.GetInt("19"))
        {
            characterList.Add(19);
        }
        if (ObscuredPrefs.HasKey("20") && 1 == ObscuredPrefs.GetInt("20"))
        {
            characterList.Add(20);
        }
        if (ObscuredPrefs.HasKey("21") && 1 == ObscuredPrefs.GetInt("21"))
        {
            characterList.Add(21);
        }
        if (ObscuredPrefs.HasKey("22") && 1 == ObscuredPrefs.GetInt("22"))
        {
            characterList.Add(22);
        }
        if (ObscuredPrefs.HasKey("23") && 1 == ObscuredPrefs.GetInt("23"))
        {
            characterList.Add(23);
        }
        if (ObscuredPrefs.HasKey("24") && 1 == ObscuredPrefs.GetInt("24"))
        {
            characterList.Add(24);
        }
        if (ObscuredPrefs.HasKey("25") && 1 == ObscuredPrefs.GetInt("25"))
        {
            characterList.Add(25);
        }
        if (ObscuredPrefs.HasKey("26") && 1 == ObscuredPrefs.GetInt("26"))
        {
            characterList.Add(26);
        }
        if (ObscuredPrefs.HasKey("27") && 1 == ObscuredPrefs.GetInt("27"))
        {
            characterList.Add(27);
        }
        if (ObscuredPrefs.HasKey("28") && 1 == ObscuredPrefs.GetInt("28"))
        {
            characterList.Add(28);
        }
        if (ObscuredPrefs.HasKey("29") && 1 == ObscuredPrefs.GetInt("29"))
        {
            characterList.Add(29);
        }
        if (ObscuredPrefs.HasKey("30") && 1 == ObscuredPrefs.GetInt("30"))
        {
            characterList.Add(30);
        }
        if (ObscuredPrefs.HasKey("31") && 1 == ObscuredPrefs.GetInt("31"))
        {
            characterList.Add(31);
        }

        // Set on every load, including a first run where only defaults were written.
        loadData = true;
    }
}
