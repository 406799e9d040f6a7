/*
 * When the trigger first enters a block or a wall, the bracketed number in its name marks that map
 * cell as opened and turns on the renderer of the objectCube entry at that number. It then widens
 * PlayCode's four camera marker bounds to enclose that object's position. The two branches do the
 * same work and differ only in the name they match.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMapHit : MonoBehaviour{
    private int sp;
    private int ep;
    private int index;
    //----------------------------------------------
    private int x;
    private int y;
    //==============================================
    public void OnTriggerEnter(Collider other){
        // 床接触
        if(other.gameObject.name.IndexOf("objectCube") != -1){
            sp = other.gameObject.name.IndexOf("[");
            ep = other.gameObject.name.IndexOf("]");
            // int.Parse throws if the text between the brackets is not an integer.
            index = int.Parse(other.gameObject.name.Substring(sp + 1,ep - sp - 1));
        
            PlayCode.map_open[index] = true;
            PlayCode.objectCube[index].GetComponent<Renderer>().enabled = true;
            // The casts truncate toward zero, so 3.8 gives 3 and -2.5 gives -2.
            x = (int)PlayCode.objectCube[index].transform.position.x;
            y = (int)PlayCode.objectCube[index].transform.position.y;
            // Bounds only grow: with camera_marker_up at 5, a block at y 7 raises it to 7, while y
            // 4 leaves it at 5.
            if(y > PlayCode.camera_marker_up) PlayCode.camera_marker_up = y;
            if(y < PlayCode.camera_marker_down) PlayCode.camera_marker_down = y;
            if(x < PlayCode.camera_marker_left) PlayCode.camera_marker_left = x;
            if(x > PlayCode.camera_marker_right) PlayCode.camera_marker_right = x;
        }
        // 壁床接触
        if(other.gameObject.name.IndexOf("objectWall") != -1){
            sp = other.gameObject.name.IndexOf("[");
            ep = other.gameObject.name.IndexOf("]");
            index = int.Parse(other.gameObject.name.Substring(sp + 1,ep - sp - 1));
        
            PlayCode.map_open[index] = true;
            PlayCode.objectCube[index].GetComponent<Renderer>().enabled = true;
            x = (int)PlayCode.objectCube[index].transform.position.x;
            y = (int)PlayCode.objectCube[index].transform.position.y;
            if(y > PlayCode.camera_marker_up) PlayCode.camera_marker_up = y;
            if(y < PlayCode.camera_marker_down) PlayCode.camera_marker_down = y;
            if(x < PlayCode.camera_marker_left) PlayCode.camera_marker_left = x;
            if(x > PlayCode.camera_marker_right) PlayCode.camera_marker_right = x;
        }
    }
}
