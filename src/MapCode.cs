/*
 * Shows a per-stage map screen. It builds a map panel from a prefab and darkens the cells of the
 * stage image that the save data marks as unopened. It counts the non-black cells of a companion
 * data image as the total that can be opened, and prints the opened share as a percentage. Start
 * must run before init, because it caches the shared MainProcessCode that init and setStatus use.
 * process then handles input on each call, either moving select with wrap-around and redrawing
 * through setStatus, or leaving for play.
 */
using UnityEngine;
[System.Serializable]
public class MapCode : MonoBehaviour
{
	[System.NonSerialized]
	public static MainProcessCode mainProcessCode;	// MainProcessCode を使用
	[System.NonSerialized]
	public static bool[] map_open = new bool[ DataCode.MAP_MAX ];
	[System.NonSerialized]
	public static GameObject objectMapBase;
	[System.NonSerialized]
	public static int select;
	[System.NonSerialized]
	public static int max;
	[System.NonSerialized]
	public static int complete_max = 0;
	public virtual void Start()
	{
		mainProcessCode = GameObject.Find( "System/MainProcessCode" ).GetComponent( typeof( MainProcessCode ) ) as MainProcessCode;
	}
	public virtual void init()
	{
		mainProcessCode.destroyAll();
		MainProcessCode.main_state = MainProcessCode.STATE_MAP;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;
		
		// Created before setStatus runs, because setStatus looks up the map, page, text and rect
		// children under this object.
		objectMapBase = UnityEngine.Object.Instantiate( Resources.Load( "Prefabs/prefabMapBase", typeof( GameObject ) ) ) as GameObject;
		
		// 選択肢はセーブデーターから読み込んだものを使用する
		select = MainProcessCode.data_stage;
		
		// 選択肢の最大値を設定
		max = DataCode.STAGE_MAX;
		
		complete_max = 0;
		
		// ステージ情報代入
		setStatus( select );
		
		// 全トラップの表示
		mainProcessCode.showTrap();
	}
	public virtual void destroy()
	{
		Destroy( objectMapBase );
		objectMapBase = null;
		Resources.UnloadAsset( objectMapBase );
	}
	public virtual void setStatus( int stage )
	{
		int i;
		int b;
		int b1;
		int x;
		int y;
		int z;
		var hc = "";
		
		// マップのイメージ
		var tmp_map = new bool[ DataCode.MAP_MAX ];
		var tmp_map2 = new bool[ DataCode.MAP_MAX ];
		
		// 背景を変更する
		( GameObject.Find( "Datas/map" ).GetComponent( typeof( SpriteRenderer ) ) as SpriteRenderer ).sprite = mainProcessCode.spriteStage[ stage ];
		( GameObject.Find( "Datas/map_data" ).GetComponent( typeof( SpriteRenderer ) ) as SpriteRenderer ).sprite = mainProcessCode.spriteStageData[ stage ];
		
		var tex = ( GameObject.Find( "Datas/map" ).GetComponent( typeof( SpriteRenderer ) ) as SpriteRenderer ).sprite.texture;
		var pixel = tex.GetPixels32();
		
		var texData = ( GameObject.Find( "Datas/map_data" ).GetComponent( typeof( SpriteRenderer ) ) as SpriteRenderer ).sprite.texture;
		var pixelData = texData.GetPixels32();
		
		// 画像
		var tex1 = ( objectMapBase.transform.FindChild( "anim/base/map" ).GetComponent( typeof( SpriteRenderer ) ) as SpriteRenderer ).sprite.texture;
		
		// Save data holds one block of cells per stage, back to back, so the block for stage 2
		// starts at 2 * MAP_MAX.
		for ( i=0; i<DataCode.MAP_MAX; i++ )
		{
			// マップデータを格納する
			tmp_map[i] = MainProcessCode.data_map[ i + ( stage * DataCode.MAP_MAX ) ];
		}
		
		b = 0;
		// Rows are copied in reverse because GetPixels32 lists the bottom row first, so save row
		// 63 becomes pixel row 0. These loops assume a 64 by 64 grid.
		for ( i=63; i>-1; i-- )
		{
			for ( x=0; x<64; x++ )
			{
				tmp_map2[b] = tmp_map[( i * 64 ) + x];
				b++;
			}
		}
		
		// 黒塗りつぶしを行う（オープンされていない所）
		for ( i=0; i<DataCode.MAP_MAX; i++ )
		{
			if ( tmp_map2[i] == false )
			{
			    pixel[i].r = 0;
			    pixel[i].g = 0;
			    pixel[i].b = 0;
			}
		}
		
		// The darkened copy of the stage image is written into the panel's own texture, and Apply
		// uploads it.
		tex1.SetPixels32( pixel );
		tex1.Apply();
		
		// ステージ表示
		( objectMapBase.transform.FindChild( "anim/base/page" ).GetComponent( typeof( TextMesh ) ) as TextMesh ).text = ( select + 1 ) + "/" + max;
		
		// 一旦map_open を全て削除
		for ( i=0; i<DataCode.MAP_MAX; i++ )
		{
		    map_open[ i ] = false;
		}
		
		// 黒判定
		b = 0;
		i = 0;
		b1 = 0;
		y = 0;
		z = 0;
		// Counts the pure black cells of the data image, comparing RGB only. The order of visits
		// does not change the count.
		for ( y=(64 * 64)-64; y>-1; y-=64 )
		{
		    for ( z=0; z<64; z++ )
		    {
		        i = y + z;
		        
		        hc = ColorUtility.ToHtmlStringRGB( pixelData[ i ] );
		        
		        if ( hc == "000000" ) {
		            b1++;
		        }
		        
		        b++;
		    }
		}
		
		// Example: with 1096 black cells out of 4096, 3000 cells remain to be opened.
		complete_max = DataCode.MAP_MAX - b1;
		Debug.Log( "c.m:" + complete_max );
		
		// 現在クリアフラグでマップを暗くする
		for ( i=0; i<DataCode.MAP_MAX; i++ )
		{
			// map_open takes the unflipped save flags, since the percentage only counts them and
			// does not depend on row order.
			map_open[ i ] = MainProcessCode.data_map[ i + ( stage * DataCode.MAP_MAX ) ];
		}
		
		setComplete();
		
		// プレイヤー位置の表示
		y = (int)( Mathf.Abs( MainProcessCode.data_player_x ) + 0.5f );
		// Both are rounded by adding 0.5, as cells are centred on whole numbers. Example: player
		// (10.3, -5.6) gives column 10, row 6, cell 6*64+10 = 394.
		z = (int)( Mathf.Abs(MainProcessCode.data_player_y ) + 0.5f );
		x = ( z * 64 ) + y;
		b = 0;
		i = 0;
		b1 = 0;
		y = 0;
		z = 0;
		// Steps b through every cell index in order until it equals the player's cell x, then
		// places the marker there. An x outside the grid leaves the marker where it was.
		for ( y=(64 * 64)-64; y>-1; y-=64 )
		{
		    for ( z=0; z<64; z++ )
		    {
		        if ( b == x ) {
		            // 四角を表示
		            float bb1 = -0.8f + ( (float)( b % 64 ) * 0.0257f );
		            var vector1 = objectMapBase.transform.FindChild( "anim/base/rect" ).transform.position;
		            vector1.x = bb1;
		            objectMapBase.transform.FindChild( "anim/base/rect" ).transform.position = vector1;
		            float bb2 = 3.4f - ( (float)( b / 64 ) * 0.0257f );
		            var vector2 = objectMapBase.transform.FindChild( "anim/base/rect" ).transform.position;
		            vector2.y = bb2;
		            objectMapBase.transform.FindChild( "anim/base/rect" ).transform.position = vector2;
		        }
		        
		        b++;
		    }
		}
		// The marker appears only when the page shown is the stage that the save records as
		// current.
		if ( stage == MainProcessCode.data_stage ) {
    		objectMapBase.transform.FindChild( "anim/base/rect" ).gameObject.SetActive( true );
		} else {
    		objectMapBase.transform.FindChild( "anim/base/rect" ).gameObject.SetActive( false );
		}
	}
	public virtual void setComplete()
	{
		bool key = true;
		int i = 0;
		int b = 0;
		float per;
		string data_per;
		string strData1;
		string strData2;
		
		// データのクリアフラグ反映
		for ( i=0; i<DataCode.MAP_MAX; i++ )
		{
			if ( map_open[ i ] == key ) b++;
		}

		// Example: 1000 open cells of 3000 gives 33.33. A complete_max of 0 makes per infinite or
		// NaN, and both fail the test below, so the screen shows 100.
		per = (float)b / (float)complete_max * 100;
		if ( !( per < 100 ) ) per = 100;
		
		data_per = per.ToString( "F2", System.Globalization.CultureInfo.InvariantCulture );
		// The invariant culture guarantees a '.' to split on. The decimals are drawn smaller, as
		// in "33<size=70>.33%</size>".
		strData1 = data_per.Substring( 0, data_per.IndexOf( "." ) );
		strData2 = data_per.Substring( data_per.IndexOf( "." ) + 1 );
		
		( objectMapBase.transform.FindChild( "anim/base/text" ).GetComponent( typeof( TextMesh ) ) as TextMesh ).text = strData1 + "<size=70>." + strData2 + "%</size>";
	}
	public virtual void process()
	{
		bool key = true;
		
		// Skip hides the traps that init showed, then switches to play.
		if ( key == mainProcessCode.checkInput( MainProcessCode.CHECK_SKIP ) )
		{
			// SE
			SoundCode.playSE( DataCode.SE_CARSOR_OK, true );
			
			// トラップの非表示
			mainProcessCode.hideTrap();
			
			mainProcessCode.setChangeState( MainProcessCode.STATE_PLAY, 0 );
		}
		if ( key == mainProcessCode.checkInput( MainProcessCode.CHECK_LEFT ) )
		{
			// SE
			SoundCode.playSE( DataCode.SE_CARSOR_MOVE, true );
			
			select--;
			// Wraps around: with max 5, left from 0 goes to 4, and right from 4 goes back to 0.
			if ( select < 0 ) select = max - 1;
			
			setStatus( select );
		}
		if ( key == mainProcessCode.checkInput( MainProcessCode.CHECK_RIGHT ) )
		{
			// SE
			SoundCode.playSE( DataCode.SE_CARSOR_MOVE, true );
			
			select++;
			if ( select > max - 1 ) select = 0;
			
			setStatus( select );
		}
	}
}
