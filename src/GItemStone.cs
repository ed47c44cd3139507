/*
 * Handles a holy-stone pickup. initialize runs the shared drop setup, targets the stone UI slot
 * and plays the drop sound. On arrival, Update adds one to the stone count, flags the labels for
 * refresh and returns the object to the stone pool.
 */
using UnityEngine;
using EasyMotion2D;

public class GItemStone : GItemObject
{
    // Private
    private SpriteAnimation m_anim;

    // Mono
    void Awake()
    {
        m_anim = gameObject.GetComponent<SpriteAnimation>();
    }

    // Use this for initialization
    protected new void Start()
    {
        m_collider = GetComponent<BoxCollider>();
    }

    void OnEnable()
    {
        m_strSoundName = "take_item";
    }

    // Mine
    public void initialize()
    {
        // Common
        InitializeItemObject();

        // Mine
        m_tposition = GPlayer.Instance.GetUIPosition("StonePosition");

        GameRuns.Instance.play_wave("drop_holystone", false);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameDefine.Define._isPause)
            return;

        if (!m_isAlive)
            return;

        // Common
        if (UpdateItemDrop())
        {
            // Cleared before the refund, so a reused pooled stone stays idle until initialize runs
            // again.
            m_isAlive = false;
            GameDefine.Define._stoneCount.Int += 1;
            UIPanelMain._isNeedLabelUpdate = true;

            GameRuns.Instance.mempoolStone.RefundObject(gameObject);
        }
    }

    void EndAnimation(SpriteAnimationEvent e)
    {
    }
}
