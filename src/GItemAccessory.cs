/*
 * Handles a dropped accessory pickup. It uses the base class's shared drop-and-collect motion to
 * reach the accessory UI slot, and on arrival it rolls a random grade and asks the accessory
 * manager to create an item. initialize must run after spawning so the motion and target are set
 * up; until then m_isAlive stays false and Update does nothing.
 */
using UnityEngine;
using EasyMotion2D;

public class GItemAccessory : GItemObject
{
    // Private
    private SpriteAnimation m_anim;

    // Public Methods

    // Private Methods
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

    public void initialize()
    {
        // Common
        InitializeItemObject();
        // Mine
        m_tposition = GPlayer.Instance.GetUIPosition("AccessoryPosition");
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
            // Marked dead before the reward, so this pickup cannot grant a second accessory.
            m_isAlive = false;
            UIPanelMain._isNeedLabelUpdate = true;

            // Mine.
            ObtainDropAccessory();

            DestroyImmediate(gameObject);
        }
    }

    // Mine.
    void ObtainDropAccessory()
    {
        // Range gives 0 to 99: below 50 is grade 1 (50%), 50 to 89 is grade 2 (40%), and 90 to 99
        // is grade 3 (10%). For example, 73 gives grade 2, and accIsSp is true only in the grade-1
        // range.
        int random = Random.Range(0, 100);
        int accGrade = 1;
        bool accIsSp = (random < 50 ? true : false);
        if (random < 50)
        {
            accGrade = 1;
        }
        else if (random < 90)
        {
            accGrade = 2;
        }
        else
        {
            accGrade = 3;
        }

        AccessoryManager.iAccessory outInfo = new AccessoryManager.iAccessory();
        // The notice is shown only when CreateItem returns a non-negative result; outInfo is not
        // read here.
        if (AccessoryManager.Instance.CreateItem(accGrade, accIsSp, ref outInfo) > -1)
        {
            GameRuns.Instance.m_panelMain.m_obAccessoryNotic.SetActive(true);
        }
    }
    void EndAnimation(SpriteAnimationEvent e)
    {
    }
}
