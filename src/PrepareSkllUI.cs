/*
 * PrepareSkillParent is a base container with empty virtual hooks for skill selection and skill
 * detail display, which a skills screen overrides. PrepareSkillUI is one skill icon: SetSkill
 * fills the icon or a locked placeholder, and SetSelct shows a border and lifts the drawing depth
 * of the icon whose icon id matches. A short click selects the skill through the parent, while
 * holding the press longer than 0.35 seconds asks the parent to show the skill's detail, and
 * releasing ends it.
 */
using UnityEngine;

public abstract class PrepareSkillParent : BaseContainerUI
{
    public int detailSkillID = -1;

    public virtual void OnSelectSkill(int skill_id)
    {
    }

    public virtual void ShowSkillDetailEnd()
    {
    }

    public virtual void ShowSkillDetail(int skill_id, int locked, GameObject aUI)
    {
    }
}
///              技能界面的(单个技能)        脚本
public class PrepareSkillUI : MonoBehaviour
{

    private PrepareSkillParent iParentUI;

    public UISprite selBorder;
    public UISprite sprLock;
    public UITexture texSkill;

    private int iLockState;
    private int iSkillId;
    private int iIconId;

    private float iTimer;
    private bool iPressed;

    public void SetSkill(int skill_id, int icon_id, int lockState, PrepareSkillParent m_ui = null) {
        iParentUI = m_ui;
        iIconId = icon_id;
        iSkillId = skill_id;
        Collider cBox = GetComponent<Collider>();
        // Only positive skill ids get an icon and a live collider; 0 or less shows the lock sprite
        // over a blank grey texture and takes no clicks.
        if(iSkillId > 0) {        

            NGUITools.SetActive(sprLock.gameObject, false);
            cBox.enabled = true;
            CardTemplate skillTemp = GameLoader.Instance().GetGameSkill(iSkillId);
            texSkill.mainTexture = GameLoader.Instance().LoadResTexture(string.Format("Skills/TS{0:D}", skillTemp.faceId));
            if(texSkill.mainTexture == null) {
                texSkill.mainTexture = GameLoader.Instance().LoadResTexture("Skills/TS1");
            }
            iLockState = lockState;
            // A nonzero lock state keeps the icon clickable but draws it black, and OnClick will
            // not select it.
            if(lockState == 0) {
                texSkill.color = Color.white;
            } else {
                texSkill.color = Color.black;
                
            }
        } else{
            NGUITools.SetActive(sprLock.gameObject, true);
            texSkill.mainTexture = GameLoader.Instance().LoadResTexture("W_Blank");
            cBox.enabled = false;
            texSkill.color = Color.gray;
        }
    }

    public void SetSelct(int sel_id) {
        if(iIconId == sel_id) {
            NGUITools.SetActive(selBorder.gameObject, true);
            UIWidget cUIW = GetComponent<UIWidget>();
            SetUIDepth(cUIW, 32);
        } else {
            // Depth is lowered only if the border was showing, so each -32 matches an earlier +32
            // and repeated calls leave depths where they started.
            if(selBorder.gameObject.activeSelf) {
                UIWidget cUIW = GetComponent<UIWidget>();
                SetUIDepth(cUIW, -32);
            }
            NGUITools.SetActive(selBorder.gameObject, false);
        }
    }

    private static void SetUIDepth(UIWidget aUW, int aOffset) {
        UIWidget[] cUIWArray = aUW.GetComponentsInChildren<UIWidget>();
        foreach(UIWidget cUIW in cUIWArray) {
            cUIW.depth += aOffset;
        }
        aUW.depth += aOffset;
    }

    public int GetSkill() {
        return iSkillId;
    }

    void OnClick() {
        // If a detail view was opened (detailSkillID 0 or more), the click only clears it instead
        // of selecting, so the release after a long press does not also select.
        if(iParentUI.detailSkillID < 0 && iLockState == 0) {
            iParentUI.OnSelectSkill(iIconId);
        } else {
            iParentUI.detailSkillID = -1;
        }
    }

    void OnPress(bool is_pressed) {
        if(is_pressed) {
            iPressed = true;
        } else {
            iTimer = 0;
            iPressed = false;
            iParentUI.ShowSkillDetailEnd();
        }
    }

    void Update() {
        if(iPressed) {
            iTimer += Time.deltaTime;
            // Once the hold passes 0.35 seconds the detail request repeats every frame until
            // release resets the timer.
            if(iTimer > 0.35f) {
                iParentUI.ShowSkillDetail(iIconId, iLockState, gameObject);
            }
        }

        
    }
}
