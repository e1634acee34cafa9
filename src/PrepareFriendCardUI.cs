/*
 * Shows one friend's card in the friend card list and forwards its clicks to that list. Init fills
 * the card name, price and friend name, loads the illustration and crops it to the region given by
 * the card's illusion set, with a default texture and crop when either is missing. Cards whose
 * friend card cannot be used are darkened and ignore clicks; clicking the illustration opens the
 * detail view through the list.
 */
using UnityEngine;

public class PrepareFriendCardUI : MonoBehaviour
{
    public UILabel lblCardName;
    public UILabel lblCardCast;
    public UILabel lblFriendName;
    public UIMaskedTexture texIllussion;
    public UISprite back;
    public UISprite resume;

    //存储该牌对象数据
    public GameFriend friendData;
    private bool isHighlight;

    private PrepareFriendCardListUI iFCListUI;

    private Vector3 iTouchOffset;
    private float iTouchZ;

    private Vector2 iTouchDelta;

    public int cardTId {
        get {
            return friendData.friendCardTID;
        }
    }

    /// <summary>
    /// 初始化牌对象
    /// </summary>
    /// <param name="friend"></param>
    /// <param name="ui"></param>
    /// <param name="aIsHighlight"></param>
    public void Init(GameFriend friend, PrepareFriendCardListUI ui, bool aIsHighlight) {
        friendData = friend;
        iFCListUI = ui;

        CardTemplate card = GameLoader.Instance().GetGameCard(friendData.friendCardTID);
        lblCardName.text = card.name;
        lblCardCast.text = string.Empty + card.price;
        lblFriendName.text = friend.name;
        if(texIllussion != null) {
            texIllussion.mainTexture = GameLoader.Instance().LoadResTexture("RI/" + card.faceId);
            if(texIllussion.mainTexture == null) {
                texIllussion.mainTexture = GameLoader.Instance().LoadResTexture("RI/RICARD");
                texIllussion.uvRect = new Rect(0.006f, 0.748f, 0.745f, 0.184f);
            } else {
                GameIllusionSet cSet = GameLoader.Instance().GetIllusionSet(card.faceId.ToString());
                if(cSet != null) {
                    float cW = 420;
                    float cH = 560;
                    // Illusion coordinates are in pixels of a 420x560 source, or 768x1024 when the
                    // loaded texture is at least 1024 tall.
                    if(texIllussion.mainTexture.height >= 1024) {
                        cW = 768;
                        cH = 1024;
                    }
                    float cX = cSet.illX / cW;
                    // UV space counts up from the bottom, so y is flipped: with illX 42, illY 56,
                    // illW 210 and illH 280 on a 420x560 source the rect is x 0.1, y 1 - 336/560 =
                    // 0.4, width 0.5, height 0.5.
                    float cY = 1.0f - (cSet.illY + cSet.illH) / cH;
                    float tW = cSet.illW / cW;
                    // A negative width marks a mirrored crop: its size is taken as positive and
                    // the texture is flipped horizontally.
                    if(tW < 0) {
                        tW = -tW;
                        texIllussion.flip = UIBasicSprite.Flip.Horizontally;
                    } else {
                        texIllussion.flip = UIBasicSprite.Flip.Nothing;
                    }
                    float tH = cSet.illH / cH;
                    texIllussion.uvRect = new Rect(cX, cY,
                                                   tW, tH);
                } else {
                    texIllussion.uvRect = new Rect(0.006f, 0.748f, 0.745f, 0.184f);
                }
            }
            UIEventListener.Get(texIllussion.gameObject).onClick = OnDetail;
        }
        // A friendCardCanUse value of 0 or less darkens the illustration and the resume sprite,
        // and OnClick then ignores the card.
        if(friendData.friendCardCanUse <= 0) {
            texIllussion.color = Color.black;
            resume.color = new Color(0.01f, 0f, 0f);
        }
        SetHighlight(aIsHighlight);
    }


    void OnClick() {
            // Only usable cards reach the list's selection toggle.
            if(friendData.friendCardCanUse > 0) {
                iFCListUI.OnListCardClicked(this);
            }
    }

    public void SetHighlight(bool aIsHighlight) {
        isHighlight = aIsHighlight;

        if(isHighlight) {
            back.spriteName= "HYK_2";
        } else {
            back.spriteName = "HYK_1";
        }
    }

    public void OnDetail(GameObject aGO) {
        iFCListUI.ShowDetailCard(friendData.friendCardTID);
    }
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {

    }
}
