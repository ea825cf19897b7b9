/*
 * Fills one row with a rescue event's two player names: the rescuer on the left label and the
 * rescued actor on the right.
 */
using UnityEngine;
using UnityEngine.UI;


class RescueItemRender : ItemRender
{
    private Text _left_txt;
    
    private Text _right_txt;

    public override void Awake()
    {
        _left_txt = transform.Find("leftname").GetComponent<Text>();
        _right_txt = transform.Find("rightname").GetComponent<Text>();
    }
    
    protected override void OnSetData(object data)
    {
        if (data is toc_fight_actor_rescued)
        {
            var vo = data as toc_fight_actor_rescued;
            BasePlayer player = WorldManager.singleton.GetPlayerById(vo.rescuer);
            BasePlayer dier = WorldManager.singleton.GetPlayerById(vo.actor);
            // If either player id can no longer be found, the row keeps whatever names it showed
            // before.
            if (player == null || dier == null) return;
            _left_txt.text = player.PlayerName;
            _right_txt.text = dier.PlayerName;
        }
    }
}
