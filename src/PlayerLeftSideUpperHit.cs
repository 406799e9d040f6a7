/*
 * While this upper left trigger overlaps an objectCube block, the number inside the block name's
 * brackets becomes PlayCode's left side upper hit index.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLeftSideUpperHit : MonoBehaviour{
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
            // int.Parse throws if the bracketed text is not an integer, so block names must keep
            // the name[n] pattern.
            index = int.Parse(other.gameObject.name.Substring(sp + 1,ep - sp - 1));
            
            PlayCode.player_left_side_upper_hit_index = index;
        }
    }
}
