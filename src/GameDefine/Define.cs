/*
 * Holds the game's shared state and settings as static fields, plus a lazily created singleton
 * MonoBehaviour that runs startup and offers helper methods. On Awake it reads the options from
 * PlayerPrefs, builds KEY_CHAIN from a device identifier kept in a cache file, loads the
 * localization file and calls initialize. Player progress lives in the AntiHack* statics.
 * save_information turns each value into text, appends KEY_CHAIN, encrypts it with AESEncryption
 * and writes it to PlayerPrefs under a KEY_ constant. read_information reverses this, strips
 * KEY_CHAIN, parses the values and then applies minimum levels and starting army slots. The
 * remaining methods are independent utilities: UI wiring, geometry, image caching, array and
 * string conversion, Play Games calls, AES and XOR string transforms, and BZip2 compression.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Linq;

namespace GameDefine
{
    /// <summary>
    /// Singleton component whose first access through Instance adds it to a new GameObject, which
    /// runs Awake and the whole startup sequence.
    /// </summary>
    public class Define : MonoBehaviour
    {
        /// <summary>
        /// Only assigned inside Instance, so every caller that goes through Instance shares this
        /// one component.
        /// </summary>
        private static Define m_instance = null;

        //debug define
        public static bool _isEnableVideo = true;
        /// <summary>
        /// Debug switches that sit beside _isEnableVideo.
        /// </summary>
        public static bool _isEnableBanner = true;

        // app info.
        public const string _HostURL = "http://game-server.example";
        /// <summary>
        /// _HostURL becomes the Server base URL in initialize; the purchase host is only declared
        /// here.
        /// </summary>
        public const string _HostPurchaseURL = "http://purchase-server.example";

        public const string _AppName = "HomelessDevil";
        /// <summary>
        /// app_bundle_idnr is the package id that ConnectReviewPage puts into the store link.
        /// </summary>
        public static int app_idnr = 0; //AppStore num
        public static string app_bundle_idnr = "com.elmeren.devildom";

        // graphic option.
        public static int screenwidth = 750;
        public static int screenheight = 1334;
        /// <summary>
        /// Computed once at static initialization from the defaults (375 and 667) and recomputed by
        /// initialize after the real size is known.
        /// </summary>
        public static int screenhalfx = Define.screenwidth / 2;
        public static int screenhalfy = Define.screenheight / 2;

        public static float rbd = 0.5f;
        /// <summary>
        /// Suffix appended to every encrypted save value and looked for on load; it stays empty
        /// until MakeKeyChain builds it as "_" plus an XOR-transformed key.
        /// </summary>
        public static string KEY_CHAIN = string.Empty;

        /// <summary>
        /// Reference portrait size whose height/width ratio (1334/750 ≈ 1.779) SubmitScreenRatio
        /// compares with the device screen.
        /// </summary>
        public static int target_screen_width = 750;
        public static int target_screen_height = 1334;

        /// <summary>
        /// Set to true by initialize.
        /// </summary>
        public static bool _appstarted = false;

        /// <summary>
        /// initialize appends six products here; it does not clear the list first.
        /// </summary>
        public static List<iProduct> _arrInAppProducts = new List<iProduct>();
        /// <summary>
        /// A plain int rather than an AntiHack wrapper, but still saved encrypted under
        /// KEY_PURCHASE.
        /// </summary>
        public static int _ispurchase = 0;

        public static string _PID = string.Empty;
        public static string _UserName = string.Empty;

        /// <summary>
        /// Current HP, saved as a long under KEY_CURRENT_HP together with the other progress
        /// values.
        /// </summary>
        public static AntiHackLong _curHP = new AntiHackLong(0);

        /// <summary>
        /// Player progress values, each persisted by save_information and restored by
        /// read_information; the number passed to each constructor is its starting value, or its
        /// length for the array types.
        /// </summary>
        public static AntiHackLong _coin = new AntiHackLong(0);
        public static AntiHackInt _stage = new AntiHackInt(0);
        /// <summary>
        /// The three levels start at 1, and read_information raises any loaded value below 1 back
        /// to 1.
        /// </summary>
        public static AntiHackInt _attackLv = new AntiHackInt(1);
        public static AntiHackInt _healthLv = new AntiHackInt(1);
        public static AntiHackInt _attSklLv = new AntiHackInt(1);
        public static AntiHackInt _evolutionLv = new AntiHackInt(0);
        /// <summary>
        /// Three-entry array written to and read from PlayerPrefs as a ToJsonString/SetArray
        /// string.
        /// </summary>
        public static AntiHackIntArray _seoulCount = new AntiHackIntArray(3);
        public static AntiHackInt _sealCount = new AntiHackInt(0);
        public static AntiHackInt _stoneCount = new AntiHackInt(0);
        public static AntiHackInt _invenCount = new AntiHackInt(15);
        /// <summary>
        /// Fourteen ability levels; the AbilityUp partial save writes this array together with
        /// _sealCount.
        /// </summary>
        public static AntiHackIntArray _abilityLv = new AntiHackIntArray(14);

        /// <summary>
        /// Sixteen army levels indexed by army id minus one, as read_information does when it
        /// grants the first army.
        /// </summary>
        public static AntiHackIntArray _armyLv = new AntiHackIntArray(16);
        /// <summary>
        /// Four slot entries; a value below 1 marks a slot as not bought, and read_information
        /// seeds slots 0 and 1 with a random positive value.
        /// </summary>
        public static AntiHackIntArray _armyslotbuy = new AntiHackIntArray(4);
        /// <summary>
        /// Army id held in each of the four slots, at the same index as _armyslotbuy.
        /// </summary>
        public static AntiHackIntArray _armyslotidnr = new AntiHackIntArray(4);
        public static AntiHackInt _pendant = new AntiHackInt(0);
        public static AntiHackInt _ring = new AntiHackInt(0);
        /// <summary>
        /// Fifteen talent entries indexed by the integer value of an eBuffType, through
        /// SetTalentPoint and GetTalentPoint.
        /// </summary>
        public static AntiHackIntArray _talentPoint = new AntiHackIntArray(15);
        public static AntiHackInt _questNumLv = new AntiHackInt(0);
        public static AntiHackInt _itemIdleTimeLv = new AntiHackInt(0);
        public static AntiHackInt _sealIncreaseLv = new AntiHackInt(0);
        public static AntiHackInt _isReviewed = new AntiHackInt(0);
        /// <summary>
        /// Four stone item counters; read_stoneItemCountWithSafe moves index 1 into index 0 after
        /// every load.
        /// </summary>
        public static AntiHackIntArray _stoneItemCount = new AntiHackIntArray(4);
        public static AntiHackInt _useWing = new AntiHackInt(0);
        public static AntiHackIntArray _haveWing = new AntiHackIntArray(30);
        public static AntiHackInt _superRebirthNum = new AntiHackInt(0);
        public static AntiHackInt _beginnerPackage = new AntiHackInt(0);
        public static AntiHackInt _expertPackage = new AntiHackInt(0);
        /// <summary>
        /// Keys always equal their values; the values are saved as a comma-separated list and
        /// become both key and value again on load.
        /// </summary>
        public static Dictionary<int, int> _shareEvolution = new Dictionary<int, int>();
        /// <summary>
        /// read_information replaces this with an empty dictionary before it loads anything.
        /// </summary>
        public static Dictionary<int, int> _shareBossKill = new Dictionary<int, int>();
        
        public const int MAX_QUESTNUM = 5;
        public const int COOLTIME_HPPOTION = 30;
        public const int SLOTEXPEND_COST = 5;
        public const int SLOTMAX = 50;

        public const int ACTIONSKILL_COOLTIME = 10;
        public const int SHOW_NOTIC_STAGECNT = 2;
        public const int MAX_ARMYLV = 5;
        public const int BASIC_CRITICALPOINT = 5;

        public const int BUYGOLD_VIDEO = 100;
        public const int BUYGOLD_STOND = 1000;
        public const int SHOPBUF_TIME = 600;
        public const int FREEVIDEO_COOLTIME = 1200;
        public const int ADMOB_FULLPAGE_TIME = 900;
        public const int ARBIT_TIME = 300;
        public const int MAX_ARBEITCOIN = 100;
        public const int MAX_UPGRADELV = 999;
        public const string TWITTER_CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
        public const string TWITTER_CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";

        // save day params data skeychain
        public const string KEY_STONEBUF_ATT = "CggI_tXHmwoQAhAP"; // attack stone level
        public const string KEY_STONEBUF_HP = "CggI_tXHmwoQAhAQ"; //hp stone level

        public const string KEY_VIDEOBUF = "CggI_kXHmwoQAhAP"; // video adv used
        public const string KEY_VIDEOBUF_ITEM = "CggI_kYHmwoQAhAP"; // video adv used

        public const string KEY_STONEBUF = "CggI_kXHmwoQAhAQ";  //stone adv used
        public const string KEY_STONEBUF_COIN = "CggI_tXHmwoQAhAR"; //stone buff  coin level
        public const string KEY_LEAVETIME = "CggI_tXHmwoQAhBI"; // leave time

        /// <summary>
        /// The coin record matters twice: FindIdendifierChain recovers an earlier key chain from
        /// it, and read_information stops loading altogether if its decrypted text lacks the
        /// current KEY_CHAIN.
        /// </summary>
        public const string KEY_COIN = "CggI_tXHmwoQAhAD";
        public const string KEY_STAGE = "CggI_tXHmwoQAhAE";
        public const string KEY_QUEST = "CggI_tXHmwoQAhAF";
        public const string KEY_EVOLUTIONLV = "CggI_tXHmwoQAhAG";
        public const string KEY_ATTACKLV = "CggI_tXHmwoQAhAH";
        public const string KEY_HEALTHLV = "CggI_tXHmwoQAhAI";
        public const string KEY_SEOULCOUNT = "CggI_tXHmwoQAhAJ";
        public const string KEY_SEALCOUNT = "CggI_tXHmwoQAhAK";
        public const string KEY_STONECOUNT = "CggI_tXHmwoQAhAL";
        public const string KEY_ABILITYLV = "CggI_tXHmwoQAhAM";
        public const string KEY_ARMYLV = "CggI_tXHmwoQAhAS";
        public const string KEY_ARMYSLOTBUY = "CggI_tXHmwoQAhAT";
        public const string KEY_ARMYSLOTIDNR = "CggI_tXHmwoQAhAU";
        public const string KEY_INVENCOUNT = "CggI_tXHmwoQAhAV";
        public const string KEY_INVEN = "CggI_tXHmwoQAhAW";
        public const string KEY_PENDANT = "CggI_tXHmwoQAhAX";
        public const string KEY_RING = "CggI_tXHmwoQAhAY";
        public const string KEY_ATTSKLLV = "CggI_tXHmwoQAhAZ";

        public const string KEY_SKILL_COOLTIME = "CggI_tXHmwoQAhBA";
        public const string KEY_SKILL_KEEPTIME = "CggI_tXHmwoQAhBB";

        public const string KEY_CURRENT_HP = "CggI_tXHmwoQAhBC";
        public const string KEY_GAMERETURN = "CggI_tXHmwoQAhBD";
        public const string KEY_VIDEOSTONE = "CggI_tXHmwoQAhBF";
        public const string KEY_VIDEOGOLD = "CggI_tXHmwoQAhBG";

        public const string KEY_PURCHASE = "CggI_tXHmwoQAhBH";

        public const string KEY_QUESTNUM = "CggI_tXHmwoQAhBJ";
        public const string KEY_ITEMIDLETIME = "CggI_tXHmwoQAhBK";
        public const string KEY_ISREVIEWED= "CggI_tXHmwoQAhBL";
        public const string KEY_SEALINCREASE = "CggI_tXHmwoQAhBM";
        /// <summary>
        /// Stored with SetInt as BUILD_VERSION on every full save and never encrypted.
        /// </summary>
        public const string KEY_VERSION = "CggI_tXHmwoQAhBO";
        public const string KEY_DAYQUEST_DATA = "CggI_tXHmwoQAhBP";
        public const string KEY_STONEITEM_COUNT = "CggI_tXHmwoQAhBQ";
        public const string KEY_USEWING = "CggI_tXHmwoQAhBR";
        public const string KEY_HAVEWING = "CggI_tXHmwoQAhBS";
        public const string KEY_PID = "CggI_tXHmwoQAhBT";
        public const string KEY_USERNAME = "CggI_tXHmwoQAhBU";
        public const string KEY_SUPERREBIRTHNUM = "CggI_tXHmwoQAhBV";
        public const string KEY_BEGINNERPACKAGE = "CggI_tXHmwoQAhBW";
        public const string KEY_EXPERTPACKAGE = "CggI_tXHmwoQAhBX";
        public const string KEY_SHAREEVOLUTION = "CggI_tXHmwoQAhBY";
        public const string KEY_SHAREBOSSKILL = "CggI_tXHmwoQAhBZ";
        public const string KEY_TALENTPOINT = "CggI_tXHmwoQAhCA";

        public const string KEY_AUTOSKILL = "CggI_tXHmwoQAhCB";

        /// <summary>
        /// Written under KEY_VERSION by each full save_information call.
        /// </summary>
        public const int BUILD_VERSION = 271;
        public const string AppVersion = "2.73";

        /// <summary>
        /// Awake always sets this to ANDROID.
        /// </summary>
        public static eTYPE_OS _OSType;

        public static int _version;

        public static bool _isPause;

        // GameOption
        public static bool _enablesound = true;
        public static bool _enablemusic = true;
        public static bool _enablealarm = true;
        public static bool _enablespeech = true;
        public static bool _enablequality = true;
        /// <summary>
        /// Language index: 1 Korean, 2 Chinese, 3 Japanese, 4 Spanish; SettingLanguage treats 0 and
        /// any other value as English.
        /// </summary>
        public static int _language = 0;

        /// <summary>
        /// Seeded once, at class initialization, from the millisecond part of the clock, which is
        /// between 0 and 999.
        /// </summary>
        private static System.Random _Random = new System.Random(DateTime.Now.Millisecond);
        public static System.Random GetRandom
        {
            get { return _Random; }
        }

        /// <summary>
        /// Plain shared fields with no logic in this class.
        /// </summary>
        public static int _Seed = 0;

        public static string _UDID = string.Empty;

        //Notic
        public static string _NoticKey = string.Empty;

        public static bool _isCanReward = false;
        public static int _ExistRewardCnt = 0;

        //Rankin event
        public static int _PointBonusLv = 0;
        public static int _RemainRankingEventTime = 0;
        //battle count
        public static int _RankingRemainBattleCount = 0;
        public static int _RankingRemainBattleCountTime = 0;
        /// <summary>
        /// new DateTime() is DateTime.MinValue until some other code assigns a real time.
        /// </summary>
        public static DateTime _RankingRemainBattleCountTimeNow = new DateTime();
        public static DateTime _RemainRankingEventTimeNow = new DateTime();

        public delegate void voidDelegate();

        /// <summary>
        /// Unity's temporary cache folder; the key chain file, cached images and screenshots are
        /// all written here.
        /// </summary>
        public static string dataPath
        {
            get
            {
                return Application.temporaryCachePath;
            }
        }

        /// <summary>
        /// The first access creates a GameObject named "Define" and adds this component, and
        /// AddComponent runs Awake before m_instance is assigned.
        /// </summary>
        public static Define Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new GameObject("Define").AddComponent<Define>();
                }
                return m_instance;
            }

        }

        /// <summary>
        /// Reverses the UILabel._isRuntime flag that SettingLanguage sets.
        /// </summary>
        void OnApplicationQuit()
        {
            UILabel._isRuntime = false;
        }

        /// <summary>
        /// read_option must come first because SettingLanguage uses the _language it loads, and
        /// MakeKeyChain has to run before any save data is read or written.
        /// </summary>
        void Awake()
        {
            read_option();

            MakeKeyChain();
            SettingLanguage();

            // Ticks is a long, and casting it to int keeps only the low 32 bits as Unity's random
            // seed.
            UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;

            _OSType = eTYPE_OS.ANDROID;
            initialize();
        }

        /// <summary>
        /// Runs while KEY_CHAIN is shorter than 2 characters, so a successful run makes later calls
        /// do nothing, but an empty key leaves KEY_CHAIN as just "_" and the method runs again.
        /// </summary>
        void MakeKeyChain()
        {
            if (KEY_CHAIN.Length < 2)
            {
                string key = SystemInfo.deviceUniqueIdentifier;
                string keyPath = Define.dataPath + "/kbda345c.dat";
                
                // A key recovered from existing save data replaces the current device identifier,
                // so earlier saves can still be recognised.
                key = FindIdendifierChain(key);
                // The key file is written only when it is missing, and it is always read back
                // afterwards, so a file already on disk overrides both the device id and the
                // recovered key.
                if (!File.Exists(keyPath))
                {
                    StreamWriter sw = new StreamWriter(keyPath);
                    sw.Write(key);
                    sw.Close();
                }
                if (File.Exists(keyPath))
                {
                    StreamReader sr = new StreamReader(keyPath);
                    key = sr.ReadToEnd();
                    sr.Close();
                }
                // XOR with the same key undoes itself, so FindIdendifierChain can recover the raw
                // key from the part of a saved value that follows "_".
                KEY_CHAIN = "_" + XOR_EncryptDecrypt(key , 1234);
            }
        }

        /// <summary>
        /// Decrypts the saved coin record, whose plain text is "&lt;coins&gt;_&lt;xored key&gt;",
        /// and XORs the second "_"-separated part back into a key. Example: "500_abc" gives
        /// split[1] = "abc" and the key XOR("abc", 1234). With no coin record, or no "_" in it, the
        /// current key is returned unchanged.
        /// </summary>
        string FindIdendifierChain(string strCurrentKey)
        {
            string strFindKey = strCurrentKey;
            if (PlayerPrefs.HasKey(KEY_COIN))
            {
                string s = PlayerPrefs.GetString(KEY_COIN, string.Empty);
                s = AESEncryption.AES_decrypt(s);
                if (s.Contains("_"))
                {
                    string[] split = s.Split('_');
                    // Only the text between the first and second underscore is used; anything
                    // after a later "_" is dropped.
                    if (split.Length > 1)
                    {
                        strFindKey = split[1];
                        strFindKey = XOR_EncryptDecrypt(strFindKey, 1234);
                    }
                }
            }
            return strFindKey;
        }

        /// <summary>
        /// Maps _language to a SystemLanguage and then to a resource name under Resources/Language.
        /// Example: _language 3 gives Japanese and loads "Language/Japan", while 2 loads
        /// "Language/China". Values outside 1–4 keep the English default.
        /// </summary>
        public void SettingLanguage()
        {
            SystemLanguage _lang = SystemLanguage.English;
            string _name = string.Empty;
            if (Define._language == 1)
            {
                _lang = SystemLanguage.Korean;
            }
            else if (Define._language == 2)
            {
                _lang = SystemLanguage.Chinese;
            }
            else if (Define._language == 3)
            {
                _lang = SystemLanguage.Japanese;
            }
            else if (Define._language == 4)
            {
                _lang = SystemLanguage.Spanish;
            }
            switch (_lang)
            {
                case SystemLanguage.Korean: _name = "Korean"; break;
                case SystemLanguage.English: _name = "English"; break;
                case SystemLanguage.Chinese: _name = "China"; break;
                case SystemLanguage.Japanese: _name = "Japan"; break;
                case SystemLanguage.Spanish: _name = "Spanish"; break;
            }
            Localization.Load(Resources.Load("Language/" + _name) as TextAsset);

            // Sets the runtime flag before telling UILabel the language; OnApplicationQuit clears
            // the flag again.
            UILabel._isRuntime = true;
            UILabel.SetCurrentLabelLanguage(_lang);

        }

        /// <summary>
        /// Called from Awake after the options and key chain are ready: it sets the server base
        /// URL, records the real screen size, starts the main timer and then registers the
        /// products.
        /// </summary>
        public void initialize()
        {
            Server.Instance.SetBaseUrl(_HostURL);

            _appstarted = true;

            screenwidth = Screen.width;
            screenheight = Screen.height;
            screenhalfx = screenwidth / 2;
            screenhalfy = screenheight / 2;

            // An argument of false is passed.
            reset_information(false);

            UIGameMainTimer.Instance.Initialize();

            // pids, pnames and pcosts are parallel arrays read by the same index, and the loop
            // runs to pcosts.Length, so all three must keep the same length and order.
            string[] pids = new string[]{"com.devildom.stone00", "com.devildom.stone01", "com.devildom.stone02", 
                "com.devildom.stone03", "com.devildom.beginners", "com.devildom.intermediate" };
            string[] pnames = new string[]{"1.99$ Stone", "4.99$ Stone", "9.99$ Stone", 
                "49.99$ Stone", "4.99$ Beginner Package", "19.99$ Expert Package"};
            double[] pcosts = new double[] { 2.99, 4.99, 9.99, 49.99, 4.99, 19.99 };

            for (int i = 0; i < pcosts.Length; i++)
            {
                iProduct product = new iProduct();
                product.cost = pcosts[i];
                product.idnr = pids[i];
                product.name = pnames[i];

                _arrInAppProducts.Add(product);
            }

        }
        /// <summary>
        /// Adds to the stored coins and also to the running total that SendCoinAchievement reports;
        /// nothing is saved here.
        /// </summary>
        public void AddCoin(long c)
        {
            _coin.Long = _coin.Long + c;
            m_addCoinValue += c;
        }
        /// <summary>
        /// Total coins added through AddCoin since the last time SendCoinAchievement sent a value.
        /// </summary>
        private long m_addCoinValue = 0;

        /// <summary>
        /// Sends the total as an int increment only when it lies strictly between 0 and
        /// int.MaxValue, then resets it. A total of 0, a negative total or one at int.MaxValue or
        /// above is kept and not sent.
        /// </summary>
        public void SendCoinAchievement()
        {
            if (m_addCoinValue > 0 && m_addCoinValue < int.MaxValue)
            {
                AchievementManager.Instance.IncrementAchievement("CgkI5eTDxI4WEAIQAg", (int)m_addCoinValue, false);
                m_addCoinValue = 0;
            }
        }

        /// <summary>
        /// Replaces all three local position coordinates through a copy, because localPosition
        /// returns a Vector3 value.
        /// </summary>
        public void setPosition(Transform source, float x, float y, float z)
        {
            Vector3 vecPosition = source.localPosition;
            vecPosition.x = x;
            vecPosition.y = y;
            vecPosition.z = z;
            source.localPosition = vecPosition;
        }

        /// <summary>
        /// Two-coordinate form that keeps the current local z.
        /// </summary>
        public void setPosition(Transform source, float x, float y)
        {
            Vector3 vecPosition = source.localPosition;
            vecPosition.x = x;
            vecPosition.y = y;
            source.localPosition = vecPosition;
        }

        /// <summary>
        /// Replaces all three components of the local scale.
        /// </summary>
        public void setScale(Transform source, float x, float y, float z)
        {
            Vector3 vecScale = source.localScale;
            vecScale.x = x;
            vecScale.y = y;
            vecScale.z = z;
            source.localScale = vecScale;
        }

        /// <summary>
        /// Adds first and clamps afterwards. Example: 8 + 5 with min 0 and max 10 gives 13, which
        /// is clamped to 10. If min is greater than max, the max check runs last and wins.
        /// </summary>
        public float increase_clamp(float fvalue, float min, float max, float increasevalue)
        {
            fvalue += increasevalue;
            if (fvalue < min)
                fvalue = min;
            if (fvalue > max)
                fvalue = max;

            return fvalue;
        }

        /// <summary>
        /// Writes the options as plain 1/0 ints without encryption; read_option reads the same keys
        /// back with a default of 1.
        /// </summary>
        public void save_option()
        {
            PlayerPrefs.SetInt("enablesound", _enablesound == true ? 1 : 0);
            PlayerPrefs.SetInt("enablemusic", _enablemusic == true ? 1 : 0);
            PlayerPrefs.SetInt("enablealarm", _enablealarm == true ? 1 : 0);
            PlayerPrefs.SetInt("enablequality", _enablequality == true ? 1 : 0);
            PlayerPrefs.SetInt("enablespeech", _enablespeech == true ? 1 : 0);
            PlayerPrefs.SetInt("languageType", _language);

            PlayerPrefs.Save();
        }

        /// <summary>
        /// Does not call MakeKeyChain or PlayerPrefs.Save itself, so KEY_CHAIN must already exist
        /// and the caller has to flush; save_information does both.
        /// </summary>
        public void save_information_skilltime()
        {
            string data = SkillManager.Instance.ToJsonStringCooltime() + KEY_CHAIN;
            string data2 = SkillManager.Instance.ToJsonStringKeeptime() + KEY_CHAIN;
            data = AESEncryption.AES_encrypt(data);
            data2 = AESEncryption.AES_encrypt(data2);

            PlayerPrefs.SetString(KEY_SKILL_COOLTIME, data);
            PlayerPrefs.SetString(KEY_SKILL_KEEPTIME, data2);
        }

        /// <summary>
        /// Partial save for frequent events. It returns true for LvUp and AbilityUp, which makes
        /// save_information stop, and false for every other type, which leads to a full save.
        /// Partial saves skip KEY_VERSION and the skill timers.
        /// </summary>
        private bool save_informationSimple(eSaveType t)
        {
            switch (t)
            {
                case eSaveType.LvUp:
                    string data_coin = _coin.Long + KEY_CHAIN;
                    data_coin = AESEncryption.AES_encrypt(data_coin);
                    string data_attack = _attackLv.Int + KEY_CHAIN;
                    data_attack = AESEncryption.AES_encrypt(data_attack);
                    string data_health = _healthLv.Int + KEY_CHAIN;
                    data_health = AESEncryption.AES_encrypt(data_health);
                    string data_att_skl = _attSklLv.Int + KEY_CHAIN;
                    data_att_skl = AESEncryption.AES_encrypt(data_att_skl);
                    PlayerPrefs.SetString(KEY_COIN, data_coin);
                    PlayerPrefs.SetString(KEY_ATTACKLV, data_attack);
                    PlayerPrefs.SetString(KEY_HEALTHLV, data_health);
                    PlayerPrefs.SetString(KEY_ATTSKLLV, data_att_skl);
                    PlayerPrefs.Save();
                    return true;
                case eSaveType.AbilityUp:
                    string data_sealCount = _sealCount.Int + KEY_CHAIN;
                    data_sealCount = AESEncryption.AES_encrypt(data_sealCount);
                    PlayerPrefs.SetString(KEY_SEALCOUNT, data_sealCount);
                    string data_abilityLv = _abilityLv.ToJsonString() + KEY_CHAIN;
                    data_abilityLv = AESEncryption.AES_encrypt(data_abilityLv);
                    PlayerPrefs.SetString(KEY_ABILITYLV, data_abilityLv);
                    PlayerPrefs.Save();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Full save: each value is turned into text plus KEY_CHAIN, encrypted, and written under
        /// its key. Example: 1500 coins with KEY_CHAIN "_xyz" is stored as the encryption of
        /// "1500_xyz".
        /// </summary>
        public void save_information(eSaveType t = eSaveType.None)
        {
            // Makes sure the suffix exists before any value is built, including the partial saves.
            MakeKeyChain();

            if (save_informationSimple(t))
                return;

            string data_coin = _coin.Long + KEY_CHAIN;
            string data_stage = _stage.Int + KEY_CHAIN;
            string data_attack = _attackLv.Int + KEY_CHAIN;
            string data_health = _healthLv.Int + KEY_CHAIN;
            string data_att_skl = _attSklLv.Int + KEY_CHAIN;
            string data_evolution = _evolutionLv.Int + KEY_CHAIN;
            string data_seoulCount = _seoulCount.ToJsonString() + KEY_CHAIN;
            string data_sealCount = _sealCount.Int + KEY_CHAIN;
            string data_stoneCount = _stoneCount.Int + KEY_CHAIN;
            string data_invenCount = _invenCount.Int + KEY_CHAIN;
            string data_abilityLv = _abilityLv.ToJsonString() + KEY_CHAIN;
            string data_armyLv = _armyLv.ToJsonString() + KEY_CHAIN;
            string data_armyslotbuy = _armyslotbuy.ToJsonString() + KEY_CHAIN;
            string data_armyslotidnr = _armyslotidnr.ToJsonString() + KEY_CHAIN;
            string data_inven = AccessoryManager.Instance.toJsonString() + KEY_CHAIN;
            string data_pendant = _pendant.Int + KEY_CHAIN;
            string data_ring = _ring.Int + KEY_CHAIN;
            string data_curHP = _curHP.Long + KEY_CHAIN;
            string data_talentPoint = _talentPoint.ToJsonString() + KEY_CHAIN;
            string data_ispurchase = _ispurchase + KEY_CHAIN;
            string data_questNum = _questNumLv.Int + KEY_CHAIN;
            string data_itemIdleTime = _itemIdleTimeLv.Int + KEY_CHAIN;
            string data_isReviewed = _isReviewed.Int + KEY_CHAIN;
            string data_sealIncrease = _sealIncreaseLv.Int + KEY_CHAIN;
            string data_stoneItemCount = _stoneItemCount.ToJsonString() + KEY_CHAIN;
            string data_useWing = _useWing.Int + KEY_CHAIN;
            string data_haveWing = _haveWing.ToJsonString() + KEY_CHAIN;
            string data_superRebirthNum = _superRebirthNum.Int + KEY_CHAIN;
            string data_beginnerPackage = _beginnerPackage.Int + KEY_CHAIN;
            string data_expertPackage = _expertPackage.Int + KEY_CHAIN;
            // An empty dictionary makes DicToArray return null and ConvertIntArrayToString return
            // "", so only KEY_CHAIN is stored for it.
            string data_shareEvolution = ConvertIntArrayToString(Instance.DicToArray(_shareEvolution)) + KEY_CHAIN;

            data_coin = AESEncryption.AES_encrypt(data_coin);
            data_stage = AESEncryption.AES_encrypt(data_stage);
            data_attack = AESEncryption.AES_encrypt(data_attack);
            data_health = AESEncryption.AES_encrypt(data_health);
            data_att_skl = AESEncryption.AES_encrypt(data_att_skl);
            data_evolution = AESEncryption.AES_encrypt(data_evolution);
            data_seoulCount = AESEncryption.AES_encrypt(data_seoulCount);
            data_sealCount = AESEncryption.AES_encrypt(data_sealCount);
            data_stoneCount = AESEncryption.AES_encrypt(data_stoneCount);
            data_invenCount = AESEncryption.AES_encrypt(data_invenCount);
            data_abilityLv = AESEncryption.AES_encrypt(data_abilityLv);
            data_armyLv = AESEncryption.AES_encrypt(data_armyLv);
            data_armyslotbuy = AESEncryption.AES_encrypt(data_armyslotbuy);
            data_armyslotidnr = AESEncryption.AES_encrypt(data_armyslotidnr);
            data_inven = AESEncryption.AES_encrypt(data_inven);
            data_pendant = AESEncryption.AES_encrypt(data_pendant);
            data_ring = AESEncryption.AES_encrypt(data_ring);
            data_curHP = AESEncryption.AES_encrypt(data_curHP);
            data_talentPoint = AESEncryption.AES_encrypt(data_talentPoint);

            data_ispurchase = AESEncryption.AES_encrypt(data_ispurchase);
            data_questNum = AESEncryption.AES_encrypt(data_questNum);
            data_itemIdleTime = AESEncryption.AES_encrypt(data_itemIdleTime);
            data_isReviewed = AESEncryption.AES_encrypt(data_isReviewed);
            data_sealIncrease = AESEncryption.AES_encrypt(data_sealIncrease);
            data_stoneItemCount = AESEncryption.AES_encrypt(data_stoneItemCount);

            data_useWing = AESEncryption.AES_encrypt(data_useWing);
            data_haveWing = AESEncryption.AES_encrypt(data_haveWing);
            data_superRebirthNum = AESEncryption.AES_encrypt(data_superRebirthNum);
            data_beginnerPackage = AESEncryption.AES_encrypt(data_beginnerPackage);
            data_expertPackage = AESEncryption.AES_encrypt(data_expertPackage);

            data_shareEvolution = AESEncryption.AES_encrypt(data_shareEvolution);

            PlayerPrefs.SetInt(KEY_VERSION, BUILD_VERSION);
            PlayerPrefs.SetString(KEY_COIN, data_coin);
            PlayerPrefs.SetString(KEY_STAGE, data_stage);
            PlayerPrefs.SetString(KEY_ATTACKLV, data_attack);
            PlayerPrefs.SetString(KEY_HEALTHLV, data_health);
            PlayerPrefs.SetString(KEY_ATTSKLLV, data_att_skl);
            PlayerPrefs.SetString(KEY_EVOLUTIONLV, data_evolution);
            PlayerPrefs.SetString(KEY_SEOULCOUNT, data_seoulCount);
            PlayerPrefs.SetString(KEY_SEALCOUNT, data_sealCount);
            PlayerPrefs.SetString(KEY_STONECOUNT, data_stoneCount);
            PlayerPrefs.SetString(KEY_INVENCOUNT, data_invenCount);
            PlayerPrefs.SetString(KEY_ABILITYLV, data_abilityLv);
            PlayerPrefs.SetString(KEY_ARMYLV, data_armyLv);
            PlayerPrefs.SetString(KEY_ARMYSLOTBUY, data_armyslotbuy);
            PlayerPrefs.SetString(KEY_ARMYSLOTIDNR, data_armyslotidnr);
            PlayerPrefs.SetString(KEY_INVEN, data_inven);
            PlayerPrefs.SetString(KEY_PENDANT, data_pendant);
            PlayerPrefs.SetString(KEY_RING, data_ring);
            PlayerPrefs.SetString(KEY_CURRENT_HP, data_curHP);
            PlayerPrefs.SetString(KEY_TALENTPOINT, data_talentPoint);
            PlayerPrefs.SetString(KEY_PURCHASE, data_ispurchase);
            PlayerPrefs.SetString(KEY_QUESTNUM, data_questNum);
            PlayerPrefs.SetString(KEY_ITEMIDLETIME, data_itemIdleTime);
            PlayerPrefs.SetString(KEY_ISREVIEWED, data_isReviewed);
            PlayerPrefs.SetString(KEY_SEALINCREASE, data_sealIncrease);
            PlayerPrefs.SetString(KEY_STONEITEM_COUNT, data_stoneItemCount);
            PlayerPrefs.SetString(KEY_USEWING, data_useWing);
            PlayerPrefs.SetString(KEY_HAVEWING, data_haveWing);
            PlayerPrefs.SetString(KEY_SUPERREBIRTHNUM, data_superRebirthNum);
            PlayerPrefs.SetString(KEY_BEGINNERPACKAGE, data_beginnerPackage);
            PlayerPrefs.SetString(KEY_EXPERTPACKAGE, data_expertPackage);
            PlayerPrefs.SetString(KEY_SHAREEVOLUTION, data_shareEvolution);

            // The skill timers are written before the single PlayerPrefs.Save, so one flush covers
            // everything.
            save_information_skilltime();
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Chooses a default language from the system language: Korean 1, any Chinese variant 2,
        /// Japanese 3, everything else 0. A Spanish system therefore defaults to English, and
        /// Spanish (4) only comes from a saved option.
        /// </summary>
        public void read_option()
        {
            int defaultLanguage = 0;
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                defaultLanguage = 1;
            }
            else if (Application.systemLanguage == SystemLanguage.Chinese ||
                Application.systemLanguage == SystemLanguage.ChineseSimplified ||
                Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                defaultLanguage = 2;
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                defaultLanguage = 3;
            }

            int enablesound = PlayerPrefs.GetInt("enablesound", 1);
            int enablemusic = PlayerPrefs.GetInt("enablemusic", 1);
            int enablealarm = PlayerPrefs.GetInt("enablealarm", 1);
            int enablespeech = PlayerPrefs.GetInt("enablespeech", 1);
            int enablequality = PlayerPrefs.GetInt("enablequality", 1);
            _language = PlayerPrefs.GetInt("languageType", defaultLanguage);

            // Any stored number other than 1 reads as false.
            _enablesound = enablesound == 1 ? true : false;
            _enablemusic = enablemusic == 1 ? true : false;
            _enablealarm = enablealarm == 1 ? true : false;
            _enablespeech = enablespeech == 1 ? true : false;
            _enablequality = enablequality == 1 ? true : false;

            // Passes the music and sound flags on to AudioManager straight away.
            AudioManager.Instance.BGAOnOff(_enablemusic);
            AudioManager.Instance.EffectOnOff(_enablesound);
        }

        /// <summary>
        /// Merges counter 1 into counter 0 by keeping the larger value, then clears counter 1.
        /// Example: [3, 5, …] becomes [5, 0, …], and nothing changes while counter 1 is 0 or less.
        /// </summary>
        public void read_stoneItemCountWithSafe()
        {
            if (_stoneItemCount.At(1) > 0)
            {
                int v1 = _stoneItemCount.At(0);
                int v2 = _stoneItemCount.At(1);

                _stoneItemCount.SetAt(0, Mathf.Max(v1, v2));
                _stoneItemCount.SetAt(1, 0);
            }
        }

        /// <summary>
        /// Loads each key that exists by decrypting it, removing KEY_CHAIN and parsing the rest.
        /// Missing keys leave the field as it was, and int.Parse or long.Parse throws on text that
        /// is not a number. Replace removes every occurrence of KEY_CHAIN, not just the one at the
        /// end.
        /// </summary>
        public void read_information()
        {
            MakeKeyChain();
            
            // Both dictionaries start empty on every load, so entries from a previous load do not
            // carry over.
            _shareEvolution = new Dictionary<int, int>();
            _shareBossKill = new Dictionary<int, int>();

            if (PlayerPrefs.HasKey(KEY_COIN))
            {
                string data = PlayerPrefs.GetString(KEY_COIN, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                // If the coin text was not saved with this KEY_CHAIN, the method returns at once:
                // no other value is loaded, and the minimum-level and starting-slot fixes at the
                // end are skipped.
                if (!data.Contains(KEY_CHAIN))
                    return;
                _coin.Long = long.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_STAGE))
            {
                string data = PlayerPrefs.GetString(KEY_STAGE, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _stage.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_ATTACKLV))
            {
                string data = PlayerPrefs.GetString(KEY_ATTACKLV, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _attackLv.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_HEALTHLV))
            {
                string data = PlayerPrefs.GetString(KEY_HEALTHLV, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _healthLv.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_ATTSKLLV))
            {
                string data = PlayerPrefs.GetString(KEY_ATTSKLLV, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _attSklLv.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_EVOLUTIONLV))
            {
                string data = PlayerPrefs.GetString(KEY_EVOLUTIONLV, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _evolutionLv.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_SEOULCOUNT))
            {
                string data = PlayerPrefs.GetString(KEY_SEOULCOUNT, string.Empty);
                data = AESEncryption.AES_decrypt(data).Replace(KEY_CHAIN, string.Empty);
                _seoulCount.SetArray(data);
            }

            if (PlayerPrefs.HasKey(KEY_SEALCOUNT))
            {
                string data = PlayerPrefs.GetString(KEY_SEALCOUNT, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _sealCount.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_STONECOUNT))
            {
                string data = PlayerPrefs.GetString(KEY_STONECOUNT, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _stoneCount.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_INVENCOUNT))
            {
                string data = PlayerPrefs.GetString(KEY_INVENCOUNT, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _invenCount.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_ABILITYLV))
            {
                string data = PlayerPrefs.GetString(KEY_ABILITYLV, string.Empty);
                data = AESEncryption.AES_decrypt(data).Replace(KEY_CHAIN, string.Empty);
                _abilityLv.SetArray(data);
            }

            if (PlayerPrefs.HasKey(KEY_ARMYLV))
            {
                string data = PlayerPrefs.GetString(KEY_ARMYLV, string.Empty);
                data = AESEncryption.AES_decrypt(data).Replace(KEY_CHAIN, string.Empty);
                _armyLv.SetArray(data);
            }

            if (PlayerPrefs.HasKey(KEY_ARMYSLOTBUY))
            {
                string data = PlayerPrefs.GetString(KEY_ARMYSLOTBUY, string.Empty);
                data = AESEncryption.AES_decrypt(data).Replace(KEY_CHAIN, string.Empty);
                _armyslotbuy.SetArray(data);
            }

            if (PlayerPrefs.HasKey(KEY_ARMYSLOTIDNR))
            {
                string data = PlayerPrefs.GetString(KEY_ARMYSLOTIDNR, string.Empty);
                data = AESEncryption.AES_decrypt(data).Replace(KEY_CHAIN, string.Empty);
                _armyslotidnr.SetArray(data);
            }

            if (PlayerPrefs.HasKey(KEY_INVEN))
            {
                string data = PlayerPrefs.GetString(KEY_INVEN, string.Empty);
                data = AESEncryption.AES_decrypt(data).Replace(KEY_CHAIN, string.Empty);
                AccessoryManager.Instance.fromJsonString(data);
            }

            if (PlayerPrefs.HasKey(KEY_PENDANT))
            {
                string data = PlayerPrefs.GetString(KEY_PENDANT, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _pendant.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_RING))
            {
                string data = PlayerPrefs.GetString(KEY_RING, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _ring.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            // SkillManager parses the two timer strings that save_information_skilltime wrote.
            if (PlayerPrefs.HasKey(KEY_SKILL_COOLTIME))
            {
                string data = PlayerPrefs.GetString(KEY_SKILL_COOLTIME, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                SkillManager.Instance.FromJsonStringCooltime(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_SKILL_KEEPTIME))
            {
                string data = PlayerPrefs.GetString(KEY_SKILL_KEEPTIME, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                SkillManager.Instance.FromJsonStringKeeptime(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_CURRENT_HP))
            {
                string data = PlayerPrefs.GetString(KEY_CURRENT_HP, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _curHP.Long = long.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_TALENTPOINT))
            {
                string data = PlayerPrefs.GetString(KEY_TALENTPOINT, string.Empty);
                data = AESEncryption.AES_decrypt(data).Replace(KEY_CHAIN, string.Empty);
                _talentPoint.SetArray(data);
            }

            if (PlayerPrefs.HasKey(KEY_PURCHASE))
            {
                string data = PlayerPrefs.GetString(KEY_PURCHASE, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _ispurchase = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_QUESTNUM))
            {
                string data = PlayerPrefs.GetString(KEY_QUESTNUM, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _questNumLv.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_ITEMIDLETIME))
            {
                string data = PlayerPrefs.GetString(KEY_ITEMIDLETIME, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _itemIdleTimeLv.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_ISREVIEWED))
            {
                string data = PlayerPrefs.GetString(KEY_ISREVIEWED, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _isReviewed.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_SEALINCREASE))
            {
                string data = PlayerPrefs.GetString(KEY_SEALINCREASE, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _sealIncreaseLv.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_STONEITEM_COUNT))
            {
                string data = PlayerPrefs.GetString(KEY_STONEITEM_COUNT, string.Empty);
                data = AESEncryption.AES_decrypt(data).Replace(KEY_CHAIN, string.Empty);
                _stoneItemCount.SetArray(data);
            }

            if (PlayerPrefs.HasKey(KEY_USEWING))
            {
                string data = PlayerPrefs.GetString(KEY_USEWING, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _useWing.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_HAVEWING))
            {
                string data = PlayerPrefs.GetString(KEY_HAVEWING, string.Empty);
                data = AESEncryption.AES_decrypt(data).Replace(KEY_CHAIN, string.Empty);
                _haveWing.SetArray(data);
            }

            if (PlayerPrefs.HasKey(KEY_SUPERREBIRTHNUM))
            {
                string data = PlayerPrefs.GetString(KEY_SUPERREBIRTHNUM, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _superRebirthNum.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_BEGINNERPACKAGE))
            {
                string data = PlayerPrefs.GetString(KEY_BEGINNERPACKAGE, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _beginnerPackage.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            if (PlayerPrefs.HasKey(KEY_EXPERTPACKAGE))
            {
                string data = PlayerPrefs.GetString(KEY_EXPERTPACKAGE, string.Empty);
                data = AESEncryption.AES_decrypt(data);
                _expertPackage.Int = int.Parse(data.Replace(KEY_CHAIN, string.Empty));
            }

            // Each saved number becomes both key and value; repeated numbers are skipped, and
            // empty text gives a null array, so nothing is added.
            if (PlayerPrefs.HasKey(KEY_SHAREEVOLUTION))
            {
                string data = PlayerPrefs.GetString(KEY_SHAREEVOLUTION, string.Empty);
                data = AESEncryption.AES_decrypt(data).Replace(KEY_CHAIN, string.Empty);
                var intArray = ConvertStringToIntArray(data);
                if (intArray != null && intArray.Length > 0)
                {
                    for (int i = 0; i < intArray.Length; i++)
                    {
                        if (!_shareEvolution.ContainsKey(intArray[i]))
                            _shareEvolution.Add(intArray[i], intArray[i]);
                    }
                }
            }

            // Levels are never below 1 after a load, which matches the starting values of these
            // fields.
            if (_attackLv.Int<1)
            {
                _attackLv.Int = 1;
            }
            if (_healthLv.Int < 1)
            {
                _healthLv.Int = 1;
            }
            if (_attSklLv.Int < 1)
            {
                _attSklLv.Int = 1;
            }

            // When slot 0 has never been bought, it gets a random value from 1 to 99 (Range
            // excludes the upper int bound), the MushroomBoy army gets level 1 at index id − 1,
            // and that id is placed in slot 0.
            if (_armyslotbuy.At(0) < 1)//第1个解锁的为15号id
            {
                int idnr = (int)eArmyType.MushroomBoy;
                _armyslotbuy.SetAt(0, UnityEngine.Random.Range(1, 100));
                _armyLv.SetAt(idnr - 1, 1);
                _armyslotidnr.SetAt(0, idnr);
            }

            // Slot 1 is marked as bought in the same way, but no army id is placed in it.
            if (_armyslotbuy.At(1) < 1)
            {
                _armyslotbuy.SetAt(1, UnityEngine.Random.Range(1, 100));
            }

            // Runs last, so the merge always applies to freshly loaded counts.
            read_stoneItemCountWithSafe();
        }

        public void reset_information(bool is_save = true)
        {

        }

        /// <summary>
        /// Adds to the current value rather than replacing it. Example: current 2 plus point 3
        /// stores 5, and a negative point subtracts. buf's integer value is the index and has to
        /// fall within the 15 entries.
        /// </summary>
        public void SetTalentPoint(eBuffType buf, int point)
        {
            int buffID = (int)buf;
            int current = _talentPoint.At(buffID);
            
            _talentPoint.SetAt(buffID, (point + current));
        }

        public int GetTalentPoint(eBuffType buf)
        {
            int buffID = (int)buf;

            return _talentPoint.At(buffID);
        }

        /// <summary>
        /// Signed angle in radians, in (−π, π], from atan2(cross, dot) of vectors a and b. Example:
        /// a = (1,0) and b = (0,1) give atan2(−1, 0) = −π/2, so the sign is negative when b lies
        /// counterclockwise of a.
        /// </summary>
        public float get_angle(float ax, float ay, float bx, float by)
        {
            return Mathf.Atan2(bx * ay - by * ax, bx * ax + by * ay);
        }

        /// <summary>
        /// Turns a pixel rectangle measured from the texture's top-left into the normalized,
        /// bottom-left UV rect that GUI expects. Example: a 256×256 texture with u=64, v=0, uw=64,
        /// vw=32 gives (0.25, 0.875, 0.25, 0.125). Like any GUI call, it has to run during OnGUI.
        /// </summary>
        public void DrawTextureWithTexCoords(Texture tex, float x, float y, float w, float h, float u, float v, float uw, float vw)
        {
           float twidth =  tex.width;
           float theight = tex.height;
           m_rect0.Set(x, y, w, h);
           m_coods.Set(u / twidth, (tex.height - (v + vw)) / theight, uw / twidth, vw / theight);
           GUI.DrawTextureWithTexCoords(m_rect0, tex, m_coods);
        }
        /// <summary>
        /// Reused for every draw call instead of being created per call.
        /// </summary>
        private Rect m_rect0 = new Rect();
        private Rect m_coods = new Rect();

        /// <summary>
        /// Removes the "iPhone OS " prefix from the system string and parses the major number
        /// before the first dot. When that text is not a number, TryParse sets the out value to 0,
        /// so the result is 0.
        /// </summary>
        public static float iOSVersion
        {
            get
            {
                float retVal = -1f;
                string strVersion = UnityEngine.SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
                float.TryParse(strVersion.Split('.')[0], out retVal);
                return retVal;
            }
        }

        /// <summary>
        /// Opens the store details page for app_bundle_idnr; the overload below takes the package
        /// id as a parameter instead.
        /// </summary>
        public void ConnectReviewPage()
        {
            string _url = "https://play.google.com/store/apps/details?id=" + Define.app_bundle_idnr + "&reviewId=0";
            Application.OpenURL(_url);
        }

        public void ConnectReviewPage_Android(string bundle)
        {
            string _url = "https://play.google.com/store/apps/details?id=" + bundle + "&reviewId=0";
            Application.OpenURL(_url);
        }

        public void ConnectIOSAppLink(int app_idnr)
        {

        }

        /// <summary>
        /// TrimStart treats token as a set of characters, not as a prefix. Example: "ab12" and
        /// "ba12" with token "ab" both give 12, and token "a1" turns "a112" into "2". int.Parse
        /// throws if what remains is not an integer.
        /// </summary>
        public int GetIndexFromString(string str, string token)
        {
            string strIndex = str.TrimStart(token.ToCharArray());
            return int.Parse(strIndex);
        }

        /// <summary>
        /// True if any bit of c is set in flag.
        /// </summary>
        public static bool GetFlag(uint flag, uint c)
        {
            return (flag & c) != 0;
        }

        /// <summary>
        /// Adds c's bits only when none of them are set yet. Example: flag 0b0101 and c 0b0010 give
        /// 0b0111, but flag 0b0001 and c 0b0011 return 0b0001 unchanged.
        /// </summary>
        public static uint setFlag(uint flag, uint c)
        {
            if ((flag & c) == 0)
                flag |= c;
            return flag;
        }

        /// <summary>
        /// Quadratic Bezier (1−t)²·p1 + 2(1−t)t·p2 + t²·p3. Here t3 is (1−t)² and tc is t². t=0
        /// gives p1, t=1 gives p3, and t=0.5 gives 0.25·p1 + 0.5·p2 + 0.25·p3.
        /// </summary>
        public void GetBezierCurv3D(out Vector3 outv, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2, t3;
            float tc = t * t;
            t2 = 1.0f - t;
            t3 = t2 * t2;

            outv.x = p1.x * t3 + 2.0f * p2.x * t2 * t + p3.x * tc;
            outv.y = p1.y * t3 + 2.0f * p2.y * t2 * t + p3.y * tc;
            outv.z = p1.z * t3 + 2.0f * p2.z * t2 * t + p3.z * tc;
        }

        /// <summary>
        /// Same curve in 2D, built in a reused field; Vector2 is a struct, so the caller gets a
        /// copy.
        /// </summary>
        public Vector2 GetBezierCurv2D(Vector2 p1, Vector2 p2, Vector2 p3, float t)
        {
            float t2, t3;
            float tc = t * t;
            t2 = 1.0f - t;
            t3 = t2 * t2;

            outv2d.x = p1.x * t3 + 2.0f * p2.x * t2 * t + p3.x * tc;
            outv2d.y = p1.y * t3 + 2.0f * p2.y * t2 * t + p3.y * tc;
            return outv2d;
        }
        private Vector2 outv2d = new Vector2(0f, 0f);

        /// <summary>
        /// Initializes the Google Play in-app billing plugin with the app's public key; it must run
        /// once at startup, before any purchase call.
        /// </summary>
        public void init_purchase()
        {
            //This needs to be done once when your app is starting up.
            //Add your public key from the developer console.
            string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
            Prime31.GoogleIAB.init(key);
        }

        /// <summary>
        /// Stretches cameras only on screens taller than the 1334/750 reference. Example: 1080×2340
        /// has a ratio of 2.1667, which gives s ≈ 2.1667/1.7787 ≈ 1.218. On wider screens the
        /// method returns without changing anything.
        /// </summary>
        public void SubmitScreenRatio(Camera[] cameras)
        {
            float res1 = (float)Define.target_screen_height / (float)Define.target_screen_width;
            float res2 = (float)Screen.height / (float)Screen.width;
            if (res2 < res1)
            {
                return;
            }
            float s = res2 / res1;
            foreach (Camera c in cameras)
            {
                if (c == null) continue;
                // Cameras on the two GUI3D layers have their field of view multiplied, so each
                // call compounds. Every other camera has its orthographicSize set to s itself,
                // replacing its previous size.
                if (c.gameObject.layer == LayerMask.NameToLayer("GUI3DBack") ||
                    c.gameObject.layer == LayerMask.NameToLayer("GUI3DViewport"))
                    c.fieldOfView = s * c.fieldOfView;
                else
                    c.orthographicSize = s;
            }
        }

        /// <summary>
        /// UIEventListener.Get attaches a listener or reuses the existing one; += means each call
        /// adds the delegate again, and a null object is ignored.
        /// </summary>
        public void AddClickEventListener(GameObject go, UIEventListener.VoidDelegate delegateFunction)
        {
            if (go != null)
            {
                UIEventListener.Get(go).onClick += delegateFunction;
            }
        }
        public void AddPressEventListener(GameObject go, UIEventListener.BoolDelegate delegateFunction)
        {
            if (go != null)
            {
                UIEventListener.Get(go).onPress += delegateFunction;
            }
        }

        /// <summary>
        /// Saves the texture as PNG under dataPath, named after the last path segment of the URL,
        /// so two URLs ending in the same file name overwrite each other. Null URLs and URLs
        /// shorter than 4 characters are ignored.
        /// </summary>
        public void SaveImageToLocal(string imageURL, Texture2D tex)
        {
            if (imageURL == null || imageURL.Length < 4)
                return;
            
            string imageName = Path.GetFileName(imageURL);
            string position = dataPath;
            string filePath = position + "/" + imageName;
            byte[] pngData = tex.EncodeToPNG();
            System.IO.File.WriteAllBytes(filePath, pngData);
            pngData = null;
        }

        /// <summary>
        /// Looks up the file name that SaveImageToLocal would have used, but only for http or https
        /// URLs. On a hit it replaces tex with a new texture and returns true; otherwise tex is
        /// left as it was and the method returns false.
        /// </summary>
        public bool GetImageFromLocal(string imageURL, ref Texture2D tex)
        {
            if (imageURL != null && imageURL.Length >= 4)
            {
                if (imageURL.Contains("http://") || imageURL.Contains("https://"))
                {
                    var fileName = Path.GetFileName(imageURL);

                    var path = dataPath + "/" + fileName;

                    if(File.Exists(path))
                    {
                        var bytes = File.ReadAllBytes(path);
                        if (bytes != null)
                        {
                            // The 1×1 size is only a starting size, because LoadImage resizes the
                            // texture to match the PNG it decodes.
                            tex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                            tex.LoadImage(bytes);
                            tex.Apply();
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Fraction of the way value lies from min to max. Example: min 10, max 20, value 15 gives
        /// 0.5. The result is not clamped, and min == max divides by zero, which for floats gives
        /// infinity or NaN.
        /// </summary>
        public float GetRatePer(float min, float max, float value)
        {
            float area1 = (max - min);
            float area2 = (value - min);

            return area2 / area1;
        }

        /// <summary>
        /// Inverse of GetRatePer: min 10, max 20, per 0.5 gives 15, and per 1.5 gives 25 because
        /// nothing is clamped.
        /// </summary>
        public float GetRateValue(float min, float max, float per)
        {
            float area = (max - min);
            float getArea = area * per;
            return getArea + min;
        }
        /// <summary>
        /// Instantiates a prefab from a Resources path, parents it, applies scale and then position
        /// in parent space, activates it and returns its UIPanel, which is null if the root has
        /// none.
        /// </summary>
        public UIPanel CreateUIPanel(Transform parent, string filename, Vector3 pos, Vector3 scale)
        {
            GameObject gameObj = Instantiate(Resources.Load(filename)) as GameObject;
            gameObj.transform.parent = parent;
            gameObj.transform.localScale = scale;
            gameObj.transform.localPosition = pos;
            gameObj.SetActive(true);

            return gameObj.GetComponent<UIPanel>();
        }
        /// <summary>
        /// Acts only on active objects, and recolours only when the object's own collider state
        /// differs from isEnable.
        /// </summary>
        public void UpdateButtonEnable(GameObject go, bool isEnable)
        {
            if (go.activeSelf)
            {
                BoxCollider coll = go.GetComponent<BoxCollider>();
                if (coll != null && coll.enabled != isEnable)
                {
                    SetButtonEnable(go, isEnable);
                }
            }
        }
        /// <summary>
        /// Tints every active child sprite and texture white (enabled) or gray (disabled) and
        /// switches colliders. GetComponentInChildren checks the object itself first, so c1 and c2
        /// are usually the same collider.
        /// </summary>
        public void SetButtonEnable(GameObject but, bool isEnable)
        {
            if (but == null)
                return;

            UISprite[] sprites = but.GetComponentsInChildren<UISprite>();
            foreach (UISprite sp in sprites)
            {
                sp.color = (isEnable) ? Color.white : Color.gray;
            }
            UITexture[] textures = but.GetComponentsInChildren<UITexture>();
            foreach (UITexture tex in textures)
            {
                tex.color = (isEnable) ? Color.white : Color.gray;
            }

            BoxCollider c1 = but.GetComponentInChildren<BoxCollider>();
            if (c1 != null)
            {
                c1.enabled = (isEnable);
            }

            BoxCollider c2 = but.GetComponent<BoxCollider>();
            if (c2 != null)
            {
                c2.enabled = (isEnable);
            }
        }
        /// <summary>
        /// Coroutine to start with StartCoroutine. It waits for the end of the frame so ReadPixels
        /// captures the finished frame, then waits one more frame before encoding. It writes the
        /// PNG to dataPath, destroys the temporary texture and invokes the callback with null.
        /// </summary>
        public IEnumerator ScreenshotEncode(string output_filename, UIEventListener.VoidDelegate callBack = null)
        {
            yield return new WaitForEndOfFrame();

            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();

            yield return 0;

            byte[] bytes = texture.EncodeToPNG();
            string full_path = dataPath + "/" + output_filename;
            File.WriteAllBytes(full_path, bytes);

            DestroyObject(texture);

            if (callBack != null)
            {
                callBack(null);
            }
        }
        /// <summary>
        /// Both arguments are DateTime.ToBinary values; the result is second minus first, which is
        /// negative when the second time is earlier.
        /// </summary>
        public TimeSpan DeltaTime(long lFirstTime, long lSecondTime)
        {
            DateTime firstTime = DateTime.FromBinary(lFirstTime);
            DateTime secondTime = DateTime.FromBinary(lSecondTime);

            return secondTime - firstTime;
        }
        /// <summary>
        /// Removes spaces, splits on commas and parses each part. Example: "1, 2,3" gives [1,2,3].
        /// Null or empty text gives null, and an empty part such as the end of "1,2," makes
        /// int.Parse throw.
        /// </summary>
        public int[] ConvertStringToIntArray(string strContent)
        {
            int[] retVal = null;

            if (strContent != null && strContent.Length > 0)
            {
                strContent = strContent.Replace(" ", string.Empty);
                var split = strContent.Split(',');
                if (split.Length > 0)
                {
                    retVal = new int[split.Length];
                    for (int i = 0; i < split.Length; i++)
                    {
                        retVal[i] = int.Parse(split[i]);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Copies the values in the dictionary's enumeration order and returns null for an empty
        /// dictionary.
        /// </summary>
        public int[] DicToArray(Dictionary<int, int> dic)
        {
            int index = 0;

            if (dic.Count <= 0)
                return null;

            int[] retVal = new int[dic.Count];

            foreach (KeyValuePair<int, int> kvp in dic)
            {
                retVal[index++] = kvp.Value;
            }

            return retVal;
        }

        /// <summary>
        /// Joins with commas and no trailing separator. Example: [4,7,9] gives "4,7,9", and a null
        /// or empty array gives "". The result parses back with ConvertStringToIntArray, except
        /// that "" comes back as null.
        /// </summary>
        public string ConvertIntArrayToString(int[] array)
        {
            string retVal = string.Empty;

            if (array != null && array.Length > 0)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    if (i == array.Length - 1)
                    {
                        retVal += array[i].ToString();
                        continue;
                    }
                    retVal += array[i] + ",";
                }
            }

            return retVal;
        }

        /// <summary>
        /// Instantiates a prefab only to read its first attached sprite, then puts that sprite on
        /// every keyframe of the bone named bone in every clip of anim before destroying the
        /// temporary object.
        /// </summary>
        public void ChangeSpriteEasy2d(EasyMotion2D.SpriteAnimation anim, string bone, string swap_sprite)
        {
            GameObject obj = Instantiate(Resources.Load(swap_sprite)) as GameObject;

            if (obj == null)
                return;

            EasyMotion2D.SpriteRenderer src = obj.GetComponent<EasyMotion2D.SpriteRenderer>();

            EasyMotion2D.Sprite sprite = src.GetAttachSprite(0);
            if (sprite == null)
                return;

            EasyMotion2D.SpriteAnimationClip[] ani_clips = EasyMotion2D.SpriteAnimationUtility.GetAnimationClips(anim);

            foreach (EasyMotion2D.SpriteAnimationClip clip in ani_clips)
            {
                foreach (EasyMotion2D.SpriteAnimationComponent ani_comp in clip.subComponents)
                {
                    if (ani_comp.name.Equals(bone))
                    {
                        foreach (EasyMotion2D.SpriteAnimationKeyFrame frames in ani_comp.keyFrames)
                        {
                            frames.SetSprite(sprite);
                        }
                        // Stops after the first component with that name in each clip, so a later
                        // duplicate name in the same clip is left alone.
                        break;
                    }
                }
            }

            Destroy(obj);
        }

        /// <summary>
        /// True if txt contains any of ~ ! @ # $ % ^ &amp; * ( ) = + | \ / : ; ? " &lt; &gt; '.
        /// Example: "name!" is true, while "name_1" is false because underscores, hyphens, dots and
        /// digits are not in the set.
        /// </summary>
        public bool CheckingSpecialText(string txt)
        {
            string rule = @"[~!@\#$%^&*\()\=+|\\/:;?""<>']";
            System.Text.RegularExpressions.Regex pattern = new System.Text.RegularExpressions.Regex(rule);
            return pattern.IsMatch(txt);
        }

        public string EscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }

        /// <summary>
        /// Returns the Play Games player id, or an empty string when there is no local player info.
        /// </summary>
        public string GetGameCenterIdnr()
        {
            string retVal = string.Empty;
            Prime31.GPGPlayerInfo info = Prime31.PlayGameServices.getLocalPlayerInfo();
            if (info != null)
            {
                retVal = info.playerId;
            }

            return retVal;
        }

        /// <summary>
        /// Thin wrappers that start Play Games sign-in or open its leaderboard and achievement
        /// screens.
        /// </summary>
        public void LoginGameCenter()
        {
            Prime31.PlayGameServices.authenticate();
        }

        public void ShowLeaderboard()
        {
            Prime31.PlayGameServices.showLeaderboards();
        }

        public void ShowAchievement()
        {
            Prime31.PlayGameServices.showAchievements();
        }

        /// <summary>
        /// Returns the plugin's sign-in state unchanged.
        /// </summary>
        public bool isSignedGameCenter()
        {
            if(Prime31.PlayGameServices.isSignedIn() == false)
				return false;
            return true;
        }


        //==========================
        // Encription Area
        //==========================
        public static string XOR_EncryptDecrypt(string str, uint key)
        {
            // The char ^ uint result is cast back to char, so only the low 16 bits of key matter.
            // Running it twice with the same key returns the original string.
            char[] buffer = str.ToCharArray();
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = (char)(buffer[i] ^ key);
            }

            return new string(buffer);
        }

        /// <summary>
        /// Removes every occurrence of each string in remove, then splits on any character of
        /// token. Example: token ",;" and source "a,b;c" give ["a","b","c"].
        /// </summary>
        public static string[] split_string(string token, string source, params string[] remove)
        {
            if (remove != null && remove.Length > 0)
            {
                foreach (string arry in remove)
                {
                    source = source.Replace(arry, string.Empty);
                    source = source.Replace(arry, string.Empty);
                }
            }
            return source.Split(token.ToCharArray());
        }

        /// <summary>
        /// AES-128 in CBC mode with PKCS7 padding, using the UTF-8 bytes of a fixed passphrase cut
        /// or zero-padded to 16 bytes as the key, and those same bytes as the IV. The input must be
        /// Base64, and FromBase64String throws on anything else.
        /// </summary>
        public static string AES_Decrypt(string textToDecrypt)
        {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.Padding = PaddingMode.PKCS7;

            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;
            byte[] encryptedData = Convert.FromBase64String(textToDecrypt);
            byte[] pwdBytes = System.Text.Encoding.UTF8.GetBytes("YOUR_AES_KEY_16B");
            byte[] keyBytes = new byte[16];
            int len = pwdBytes.Length;
            if (len > keyBytes.Length)
            {
                len = keyBytes.Length;
            }
            Array.Copy(pwdBytes, keyBytes, len);
            rijndaelCipher.Key = keyBytes;
            rijndaelCipher.IV = keyBytes;
            ICryptoTransform transform = rijndaelCipher.CreateDecryptor();
            byte[] plainText = transform.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
            return System.Text.Encoding.UTF8.GetString(plainText);
        }
        // Encrypt
        public static string AES_Encrypt(string textToEncrypt)
        {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.Padding = PaddingMode.PKCS7;

            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;

            byte[] pwdBytes = System.Text.Encoding.UTF8.GetBytes("YOUR_AES_KEY_16B");
            byte[] keyBytes = new byte[16];
            int len = pwdBytes.Length;
            if (len > keyBytes.Length)
            {
                len = keyBytes.Length;
            }
            Array.Copy(pwdBytes, keyBytes, len);
            rijndaelCipher.Key = keyBytes;
            rijndaelCipher.IV = keyBytes;

            ICryptoTransform transform = rijndaelCipher.CreateEncryptor();

            byte[] plainText = System.Text.Encoding.UTF8.GetBytes(textToEncrypt);
            return Convert.ToBase64String(transform.TransformFinalBlock(plainText, 0, plainText.Length));
        }

        /// <summary>
        /// True only for a non-empty string longer than maxLen. With the default of 1, "ab" passes
        /// and "a" fails.
        /// </summary>
        public static bool isValidString(string msg, int maxLen = 1)
        {
            if (String.IsNullOrEmpty(msg))
                return false;

            if (msg.Length <= maxLen)
                return false;

            return true;
        }

        /// <summary>
        /// Output layout before Base64: a 4-byte little-endian character count, then the BZip2 data
        /// of the ASCII bytes. Characters outside ASCII are encoded as '?', one byte each, so the
        /// count still matches the byte length.
        /// </summary>
        public static string GetCompressed(string sBuffer)
        {
            MemoryStream ms = null;
            ICSharpCode.SharpZipLib.BZip2.BZip2OutputStream zipStream = null;

            try
            {
                ms = new MemoryStream();
                int msgLength = sBuffer.Length;
                using (BinaryWriter writer = new BinaryWriter(ms, System.Text.Encoding.ASCII))
                {
                    writer.Write(msgLength);
                    zipStream = new ICSharpCode.SharpZipLib.BZip2.BZip2OutputStream(ms);
                    zipStream.Write(System.Text.Encoding.ASCII.GetBytes(sBuffer), 0, sBuffer.Length);
                    // The BZip2 stream is closed before ToArray so that its final block is written
                    // into ms.
                    zipStream.Close();
                    var compBytes = Convert.ToBase64String(ms.ToArray());
                    ms.Close();
                    writer.Close();
                    return compBytes;
                }
            }
            finally
            {
                if (zipStream != null)
                {
                    zipStream.Dispose();
                }
                if (ms != null)
                {
                    ms.Dispose();
                }
            }
        }

        /// <summary>
        /// Reverses GetCompressed: it reads the 4-byte length, decompresses into a buffer of
        /// exactly that size and decodes it as ASCII.
        /// </summary>
        public static string GetUnCompressed(string compbytes)
        {
            string outString;
            MemoryStream ms = null;
            ICSharpCode.SharpZipLib.BZip2.BZip2InputStream zipStream = null;
            try
            {

                ms = new MemoryStream(Convert.FromBase64String(compbytes));
                using (BinaryReader reader = new BinaryReader(ms, System.Text.Encoding.ASCII))
                {
                    int msgLength = reader.ReadInt32();

                    zipStream = new ICSharpCode.SharpZipLib.BZip2.BZip2InputStream(ms);

                    byte[] data = new byte[msgLength];
                    zipStream.Read(data, 0, data.Length);
                    zipStream.Close();
                    ms.Close();
                    outString= System.Text.Encoding.ASCII.GetString(data);
                    reader.Close();
                }
            }
            finally
            {
                // The finally block disposes both streams even when decoding or decompression
                // throws.
                if (zipStream != null)
                {
                    zipStream.Dispose();
                }
                if (ms != null)
                {
                    ms.Dispose();
                }
            }
            return outString;
        }
    }
}
