/*
 * While the trigger overlaps a warp or gold object, the bracketed number in that object's name is
 * stored in PlayCode as the warp or gold hit index.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMapObjectHit : MonoBehaviour{
    private int sp;
    private int ep;
    private int index;
    //----------------------------------------------
    private int x;
    private int y;
    //==============================================
    public void OnTriggerStay(Collider other){
        if(other.gameObject.name.IndexOf("objectWarp") != -1){
            sp = other.gameObject.name.IndexOf("[");
            ep = other.gameObject.name.IndexOf("]");
            index = int.Parse(other.gameObject.name.Substring(sp + 1,ep - sp - 1));
            
            PlayCode.player_warp_hit_index = index;
        }
        // This test is separate from the warp test, so a name containing both words would set both
        // indices.
        if(other.gameObject.name.IndexOf("objectGold") != -1){
            sp = other.gameObject.name.IndexOf("[");
            ep = other.gameObject.name.IndexOf("]");
            index = int.Parse(other.gameObject.name.Substring(sp + 1,ep - sp - 1));
            
            PlayCode.player_gold_hit_index = index;
        }
    }
}
