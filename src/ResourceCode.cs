/*
 * Drives the resource loading state. init clears the scene, puts MainProcessCode into
 * STATE_RESOURCE and builds the popup base. Repeated calls to process then start the data table
 * download and poll its status. On success they move on to the intro; on error they show a popup,
 * and a cancel press sends the flow back to a fresh download. Start must run first, since init and
 * process use the two components it caches.
 */
using UnityEngine;

[System.Serializable]
public class ResourceCode : MonoBehaviour{
    public static MainProcessCode   mainProcessCode;
    public static ConnectionCode    connectionCode;
    public static GameObject        objectResourceBase;
    //=====================================================================================
    public void Start(){
        // These lookups go by hierarchy path, so renaming or moving System/MainProcessCode or
        // System/ConnectionCode makes them fail.
        mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
        connectionCode  = (ConnectionCode) GameObject.Find("System/ConnectionCode").GetComponent(typeof(ConnectionCode));
    }
    //-------------------------------------------------------------------------------------
    public void init(){
        mainProcessCode.destroyAll();
        
        MainProcessCode.main_state = MainProcessCode.STATE_RESOURCE;
        MainProcessCode.sub_state = 0;
        MainProcessCode.wait_timer = 0;
        
        objectResourceBase = Instantiate(Resources.Load("Prefabs/prefabResourceBase",typeof(GameObject))) as GameObject;
        objectResourceBase.transform.FindChild("popupError").gameObject.SetActive(true);
        objectResourceBase.transform.FindChild("popupError/anim/base").gameObject.SetActive(false);
        
        // The timer is zeroed earlier and set to 2 seconds only after the prefab is built.
        MainProcessCode.wait_timer = 2.0f;
    }
    //-------------------------------------------------------------------------------------
    public void destroy(){
        Destroy(objectResourceBase);
        objectResourceBase = null;
        Resources.UnloadAsset(objectResourceBase);
    }
    //-------------------------------------------------------------------------------------
    public void process(){
        bool NEXT = true;
        // -------------------------
        switch(MainProcessCode.sub_state){
            case 0:
                // The download runs as a coroutine on this component, and sub-state 1 polls
                // ConnectionCode.connection_status for its outcome.
                StartCoroutine(connectionCode.connectionDataTable());
                MainProcessCode.sub_state = 1;
                break;
            case 1:
                // Any other status keeps waiting in this sub-state.
                if(ConnectionCode.connection_status == ConnectionCode.CONNECTION_SUCCESS){
                    MainProcessCode.sub_state = 2;
                    MainProcessCode.wait_timer = 0;
                    connectionCode.connectionNull();
                }else if(ConnectionCode.connection_status == ConnectionCode.CONNECTION_ERROR){
                    MainProcessCode.sub_state = 3;
                    connectionCode.connectionNull();
                    //ここにPOPUP表示
                    mainProcessCode.setAnimation((Animation)objectResourceBase.transform.Find("popupError/anim").GetComponent(typeof(Animation)),"popup_in");
                }
                break;
            case 2:
                // The int overload of Random.Range excludes its upper bound, so the + 1 gives a
                // count from 0 to TRAP_CENTER_COUNT_RAND inclusive; with 3, values are 0 to 3.
                MainProcessCode.trap_count = Random.Range(0,(DataCode.TRAP_CENTER_COUNT_RAND + 1));
                mainProcessCode.setChangeState(MainProcessCode.STATE_INTRO,0);
                break;
            case 3:
                // NEXT is true, so this only tests whether cancel was pressed; resetting to
                // sub-state 0 starts the download again on the next call.
                if(NEXT == mainProcessCode.checkInput(MainProcessCode.INPUT_CANCEL)){
                    SoundCode.playSE(SoundCode.CURSOR,true);
                    MainProcessCode.sub_state = 0;
                    mainProcessCode.setAnimation((Animation)objectResourceBase.transform.Find("popupError/anim").GetComponent(typeof(Animation)),"popup_out");
                }
                break;
        }
    }
}
