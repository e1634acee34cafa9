/*
 * Fills the graveyard screen. EnterUI refreshes each player by array index. For each player,
 * RefreshPlayerGrav sorts the graveyard cards into creature, skill and equip lists by baseType. It
 * then writes the three counts to that player's labels and rebuilds one UIGrid per list.
 * CreateGrid reuses existing grid children as card slots, clones the first child when more are
 * needed, fills the slots through MatchUICard2.Init and hides the leftovers. Every label and grid
 * array needs an entry per player.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchUIGravyard : MonoBehaviour {
    public UITexture backTex;

    public UILabel[] lblGCreatures;
    public UILabel[] lblGSkills;
    public UILabel[] lblGEquips;

    public UIGrid[] gridGCreatures;
    public UIGrid[] gridGSkills;
    public UIGrid[] gridGEquips;

    /// <summary>
    /// 进入墓地
    /// </summary>
    public void EnterUI(MatchPlayer[] match_players)
    {
        for (int i = 0; i < match_players.Length; i++)
        {
            RefreshPlayerGrav(i, match_players[i]);
        }
    }

    void RefreshPlayerGrav(int p_id, MatchPlayer player)
    {
        // One list per card type. baseType values 0 to 2 index these lists directly.
        List<MatchCard>[] cards_c = new List<MatchCard>[3];
        for (int i = 0; i < ((int)CSkill.TYPE.NUM); i++)
        {
            cards_c[i] = new List<MatchCard>();
        }
        for (int i = 0; i < player.playerGraveyades.Count; i++)
        {
            // Cards whose baseType is outside 0 to 2 are only logged; they are neither counted nor
            // shown.
            if (player.playerGraveyades[i].cBase.baseType >= 0 && player.playerGraveyades[i].cBase.baseType < 3)
            {
                cards_c[(int)player.playerGraveyades[i].cBase.baseType].Add(player.playerGraveyades[i]);
            }
            else
            {
                Debug.Log("Card is not valid. mid = " + player.playerGraveyades[i].matchId + "/cid = " + player.playerGraveyades[i].cBase.id);
            }
        }
        lblGCreatures[p_id].text = string.Empty + cards_c[(int)CSkill.TYPE.CREATURE].Count;
        lblGEquips[p_id].text = string.Empty + cards_c[(int)CSkill.TYPE.EQUIP].Count;
        lblGSkills[p_id].text = string.Empty + cards_c[(int)CSkill.TYPE.SKILL].Count;

        CreateGrid(cards_c[(int)CSkill.TYPE.CREATURE], gridGCreatures[p_id]);
        CreateGrid(cards_c[(int)CSkill.TYPE.SKILL], gridGSkills[p_id]);
        CreateGrid(cards_c[(int)CSkill.TYPE.EQUIP], gridGEquips[p_id]);
    }

    void CreateGrid(List<MatchCard> cards, UIGrid grid)
    {
        // The grid must already have at least one child, which serves as the template for clones.
        GameObject temp_card_obj = grid.GetChild(0).gameObject;
        int iii = 0;
        // Walks the list from its end, so the last card fills child 0.
        for (int i = cards.Count - 1; i >= 0; i--)
        {
            GameObject slot;
            if (iii < grid.GetChildList().Count)
            {
                slot = grid.GetChild(iii).gameObject;
            }
            else
            {
                slot = Instantiate(temp_card_obj) as GameObject;
                slot.transform.parent = grid.transform;
                slot.transform.localScale = Vector3.one;
                slot.transform.localEulerAngles = Vector3.zero;
            }

            MatchUICard2 temp_card = slot.GetComponent<MatchUICard2>();

            temp_card.Init(cards[i]);
            NGUITools.SetActive(slot, true);
            iii++;
        }
        // Hides children past the card count. For example, 2 cards in a grid of 5 children hide
        // children 2 to 4; an empty list hides even the template.
        for (int i = cards.Count; i < grid.GetChildList().Count; i++)
        {
            NGUITools.SetActive(grid.GetChild(i).gameObject, false);
        }

        // Lays the grid out again after slots were shown or hidden.
        grid.Reposition();
    }

    void Start () {
        backTex.mainTexture = GameLoader.Instance().LoadResTexture("RU/" + "G_battle_death");
    }
	
	// Update is called once per frame
	void Update () {
	}
}
