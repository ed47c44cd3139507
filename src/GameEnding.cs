using UnityEngine;

public class GameEnding : GameBasic
{
    [SerializeField]
    private Camera[] m_cameras;
    [SerializeField]
    private UIPanelScenario m_panelScenario;

    private int m_step;
    private int m_fadeType;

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
        // Set on disable, so the flag is saved when the scene unloads, including when it is left
        // before the scenario ends.
        PlayerPrefs.SetInt("GameEnding", 1);    // 스토리 진행을 다 본건지 체크.
    }

    // Update is called once per frame
    void Update()
    {
        // Stays true after the end step, so LoadLevel may be called again on later frames until
        // the scene changes.
        if (m_panelScenario.isEndStep)
        {
            AutoFade.LoadLevel("GameRuns", 0.5f, 0.5f, Color.black);
        }
    }
}
