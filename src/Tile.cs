/*
 * Each tile turns touches on its own rendered area into selection state, reports selected tiles to
 * GameBoard, and can show a floating damage number. The static isMoving flag is shared by every
 * tile: SetState(Dropping) sets it, SetStateCurrent clears it, and while it is true no tile reacts
 * to touches. Update reads touch 0 each frame and, during play, maps its phase to a tileState.
 * Start loads the TextDamage prefab that ShowDamage clones.
 */
using UnityEngine;
using System;
using System.Collections;

public class Tile : MonoBehaviour {
  
  public enum tileState{Empty,Began,Current,Selected,Dropping,CancelTouch,Removing};
  /// <summary>
  /// Static, so one dropping tile blocks touch selection on all tiles until SetStateCurrent runs on
  /// one of them.
  /// </summary>
  public static bool isMoving=false;
  public static int Tile_ID_count=0;
  public int Tile_ID=0;
  public int TileSquare=128;
  public string TileType;
	
  private tileState _tileState=tileState.Current;
  private float _endpoint=0;
  
    private GameObject dmgtxt;
    private SpriteText dmgtxtsprite;
  
  // Use this for initialization
  void  Start (){
      dmgtxt = (GameObject)Resources.Load("TextDamage");
      dmgtxtsprite = dmgtxt.GetComponent<SpriteText>();
      dmgtxtsprite.Text = "-" + Villager.curVillagerType.GetHashCode();
  }
  
  public int GetID(){
    return Tile_ID;
  }
  
  public void SetID(int id){
    Tile_ID=id;
  }
  
  public void SetState(tileState st){
    _tileState=st;
    // Only Dropping sets the shared flag; other states leave it unchanged.
    if(st==tileState.Dropping){
      isMoving=true;
    }
  }
  
  public void SetStateCurrent(){
    _tileState=tileState.Current;
    isMoving=false;
  }
  
  public void SetEndpoint(float pt){
    _endpoint=pt;
  }
  
  public tileState GetState(){
    return _tileState;
  }
  
  public bool GetMoving(){
    return isMoving;
  }

    public void ShowDamage()
    {
        if (dmgtxt != null && gameObject != null && tag == "TileEnemy")
        {        
      	    GetComponent<PackedSprite>().SetColor(Color.red);   
			GameObject temp;
            // The clone is placed at the tile's x and y with z -9, apart from the tile's own
            // depth.
            temp = (GameObject)Instantiate(dmgtxt, new Vector3(gameObject.transform.position.x, (this.gameObject.transform.position.y),-9), Quaternion.identity);
			dmgtxtsprite= temp.GetComponent<SpriteText>();
            dmgtxtsprite.Text = "-" + Villager.curVillagerType.GetHashCode();
			// Moves the text up 50 units over 0.5 seconds.
			Hashtable parameters = iTween.Hash("amount", new Vector3(0F,50F, 0f), "time",0.5F,
				"oncomplete", "RemoveDmg", "oncompleteparams",iTween.Hash("dmg",temp,"tile",this),"oncompletetarget", temp);
		   	iTween.MoveBy(temp, parameters);
        }
    }

    public void RemoveDmg()
    {
    }
	
	// Update is called once per frame
	void  Update (){ 
		Vector2 touchPos;
	    TouchManager.GetTouchPos(0, out touchPos);
	    Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint(touchPos);
	    // The converted point carries the camera's depth, so z is set to the tile's own centre
	    // depth to make the Contains test depend only on x and y.
	    touchWorldPos.z = GetComponent<Renderer>().bounds.center.z;
		TouchPhaseEnum tp;
		TouchManager.GetTouchPhase(0,out tp);
		//update the dropping state if the game is in play
		if(Player._pState == Player.PlayerState.Playing && _tileState==tileState.Dropping)
        {
            isMoving = true;
        }

		// Only this call's return value decides whether the touch is handled.
		if(TouchManager.GetTouchPhase(0,out tp))
		{
	        if((GetComponent<Renderer>().bounds.Contains(touchWorldPos) && !isMoving))
		    {
				if (Player._pState != Player.PlayerState.Pause && Player._pState != Player.PlayerState.Win && Player._pState != Player.PlayerState.Lose)
				{ 
					// Phases not listed here leave _tileState as it was.
					switch(tp)
					{
					 case TouchPhaseEnum.BEGAN     : _tileState=tileState.Began; break; 
					 case TouchPhaseEnum.ENDED     : _tileState=tileState.CancelTouch; break; 
				     case TouchPhaseEnum.MOVED     : _tileState=tileState.Selected; break; 
					 case TouchPhaseEnum.CANCELED  : _tileState=tileState.CancelTouch; break; 
					}
					// Only a moved touch selects, and this runs on every frame that the moving
					// touch stays over the tile, so GameBoard may receive the same ID repeatedly.
					if(_tileState==tileState.Selected)
					{
					    iTween.PunchScale(gameObject,new Vector3(0.3f,0.3f,0),1f);
	                    GameBoard.AddTileSelected(Tile_ID,tag);
					}
				}
			}
		}
	}
}
