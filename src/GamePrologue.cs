using UnityEngine;

public class GamePrologue : GameBasic
{
    [SerializeField]
    private Camera[] m_cameras;
    [SerializeField]
    private UIPanelScenario m_panelScenario;    
    
    /// <summary>
    /// Set when the prologue is opened again to be replayed, so the first-run handoff to the player
    /// is not repeated.
    /// </summary>
    public static bool _isRetryView = false;   

    // Awake is called before script execution
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Ratio Reset
        GameDefine.Define.Instance.SubmitScreenRatio(m_cameras);
    }

    // OnEnable is called, must after script execution
    void OnEnable()
    {
    }

    // OnDisable is called, must after script execution
    void OnDisable()
    {
        // Marks the prologue as seen so GameLogo goes straight to GameRuns next time.
        PlayerPrefs.SetInt("GamePrologue", 1);    // 스토리 진행을 다 본건지 체크.            
    }

    // Update is called once per frame
    void Update()
    {
        if (m_panelScenario.isEndStep)
        {
            if (!_isRetryView)
            {
                // Only a first viewing tells the player that the prologue has just finished.
                GPlayer._isPrologueNext = true;
            }

            _isRetryView = false;
            AutoFade.LoadLevel("GameRuns", 0.5f, 0.5f, Color.black);
        }
    }
}
