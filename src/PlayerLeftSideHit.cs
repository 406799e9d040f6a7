/*
 * Each physics step its trigger overlaps a block whose name contains objectCube, the block's
 * bracketed number is stored in PlayCode as the left side hit index.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLeftSideHit : MonoBehaviour{
    private int sp;
    private int ep;
    private int index;
    //----------------------------------------------
    private int x;
    private int y;
    //==============================================
    public void OnTriggerStay(Collider other){
        if(other.gameObject.name.IndexOf("objectCube") != -1){
            sp = other.gameObject.name.IndexOf("[");
            ep = other.gameObject.name.IndexOf("]");
            // For objectCube[12], sp is 10 and ep is 13, so Substring(11, 2) yields 12.
            index = int.Parse(other.gameObject.name.Substring(sp + 1,ep - sp - 1));
            
            PlayCode.player_left_side_hit_index = index;
        }
    }
}
