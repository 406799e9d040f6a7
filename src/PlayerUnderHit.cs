/*
 * While the trigger under the player overlaps a block, an up lift or a right lift,
 * PlayCode.player_under_hit is set to 1. For either lift, the bracketed number in its name is also
 * stored as the lift hit index.
 */
using UnityEngine;

[System.Serializable]
public class PlayerUnderHit : MonoBehaviour{
    private int sp;
    private int ep;
    private int index;
    //----------------------------------------------
    private int x;
    private int y;
    //==============================================
    public void OnTriggerStay(Collider other){
        // ブロック接触
        if(other.gameObject.name.IndexOf("objectCube") != -1){
            sp = other.gameObject.name.IndexOf("[");
            ep = other.gameObject.name.IndexOf("]");
            index = int.Parse(other.gameObject.name.Substring(sp + 1,ep - sp - 1));
            
            // This component only ever sets the flag to 1 and never clears it.
            PlayCode.player_under_hit = 1;
        }
        // 昇降台接触
        if(other.gameObject.name.IndexOf("objectEleUp") != -1){
            sp = other.gameObject.name.IndexOf("[");
            ep = other.gameObject.name.IndexOf("]");
            index = int.Parse(other.gameObject.name.Substring(sp + 1,ep - sp - 1));
            
            PlayCode.player_under_hit = 1;
            // Up and right lifts share this one index, so when two lifts overlap, the one handled
            // last in the step leaves its number.
            PlayCode.player_ele_hit_index = index;
        }
        // 昇降台接触
        if(other.gameObject.name.IndexOf("objectEleRight") != -1){
            sp = other.gameObject.name.IndexOf("[");
            ep = other.gameObject.name.IndexOf("]");
            index = int.Parse(other.gameObject.name.Substring(sp + 1,ep - sp - 1));
            
            PlayCode.player_under_hit = 1;
            PlayCode.player_ele_hit_index = index;
        }
    }
}
