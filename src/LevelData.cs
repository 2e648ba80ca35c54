/*
 * Reads a level description from an XML text asset under Unity's Resources folder and turns it
 * into plain data objects for a game window. LoadLevel calls LoadLevelData. That method loads the
 * root element, fills level-wide settings from the root's attributes, and then builds cell, wall,
 * switch and tutorial records from the root's direct child elements. Each record may carry a
 * Movement child that holds Path children. LoadLevelData only appends to the lists and never
 * resets them, so loading twice into the same instance repeats entries. Static helpers turn level
 * numbers into signature strings in groups of fifteen, and Line2 is a separate 2D segment helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Holds one parsed level. The constructor stores only the resource path and index. Every other
/// field keeps its initializer value until LoadLevelData succeeds.
/// </summary>
public class LevelData {
    /// <summary>
    /// Stays 0 unless the root has an easyModeType attribute, whose second comma-separated value
    /// fills it.
    /// </summary>
    public int easymodeTimeCount;
    public string mapPath 				= string.Empty;
    public string title 				= string.Empty;
    /// <summary>
    /// A value of -1 means the root had no "type" attribute, or it was empty.
    /// </summary>
    public int levelType 				= -1;
    public int levelIndex 				= 1;
    public string clearType 			= string.Empty;
    /// <summary>
    /// This default never survives a load, because loadLevelData always overwrites it from the
    /// required missionTime attribute.
    /// </summary>
    public int missionTime 				= 1000;
    public string viewSize 				= string.Empty;
    public int easymodeFailCount 		= 100;
	public string missionType 			= "mission";
	public string boxType				= "0";

	/// <summary>
	/// Each entry is one space-separated pair from the "score" attribute. For example, "100 200,
	/// 300 400" becomes (100,200) and (300,400).
	/// </summary>
	public List<UnityEngine.Vector2> 	scoreGapList 	= new List<UnityEngine.Vector2>();
	/// <summary>
	/// The x, y and z values are the first three comma-separated numbers of the challengeTime
	/// attribute. The vector stays zero when that attribute is absent.
	/// </summary>
	public UnityEngine.Vector3 				challengeTime 	= UnityEngine.Vector3.zero;
    /// <summary>
    /// Filled from the first two comma-separated numbers of the root's ai_delay attribute, and zero
    /// when it is absent.
    /// </summary>
    public UnityEngine.Vector2 				defaultAIDelay 	= UnityEngine.Vector2.zero;

	public List<CellData>               cellDataList    = new List<CellData>();
	public List<WallData> 				wallDataList 	= new List<WallData>();
	public List<SwitchData> 			switchDataList 	= new List<SwitchData>();
	public List<TutorialData> 			tutorialDataList = new List<TutorialData>();

    /// <summary>
    /// Each comma-separated, trimmed name from lockSkill is added. A missing or empty attribute
    /// splits into a single empty string, so the list then holds one "" entry.
    /// </summary>
    public List<string> 				lockSkillList 	= new List<string>();

	public LevelData( string mapPath, int levelIndex ) {
		this.mapPath 		= mapPath;
        this.levelIndex     = levelIndex;
	}

	/// <summary>
	/// Returns false only when the text asset cannot be found. Malformed XML or a bad number throws
	/// instead. Root attributes are read before the child lists, and each child loader scans the
	/// whole root on its own.
	/// </summary>
	public bool LoadLevelData( string path ) {
		XmlElement xmlRoot 		= loadXMLElement( path );
		if (xmlRoot != null) {
			loadLevelData 		( xmlRoot );
			loadCellData 		( xmlRoot );
			loadWallData 		( xmlRoot );
			loadSwitchData 		( xmlRoot );
			loadTutorialData 	( xmlRoot );
			return true;
		}
		return false;
	}
    /// <summary>
    /// Returns a window only when loading succeeds and the game type is Stage or Challenge. Any other type, or a
    /// missing resource, returns null.
    /// </summary>
    public WindowData LoadLevel() {
        // Loads from the mapPath given to the constructor. The window name is then chosen from the
        // global game type.
        if (LoadLevelData(mapPath)) {
            WindowData windowData = null;
            // Both branches pass the same two entries, the level index and this object, so the
            // game window can read the parsed data back.
            if (StaticManager.gameType == GameType.Stage) {
                windowData = new WindowData("Game_Type_01");
                if (windowData != null) {
                    windowData.Add("iLevelIndex", levelIndex);
                    windowData.Add("LevelData", this);
                }
                return windowData;
            }else if (StaticManager.gameType == GameType.Challenge) {
                windowData = new WindowData("Game_Type_02");
                if (windowData != null) {
                    windowData.Add("iLevelIndex", levelIndex);
                    windowData.Add("LevelData", this);
                }
                return windowData;
            }
        }
        // Reached when the resource is missing or the game type is neither Stage nor Challenge.
        return null;
    }

    /// <summary>
    /// For example, level 7 gives "c_Chlory_7".
    /// </summary>
    public static string GetLevelSigniture(int levelIndex) {
        return "c_Chlory_" + levelIndex;
    }

    /// <summary>
    /// Order is the group of fifteen that the level falls in, rounded up. For example, levelIndex
    /// 15 gives order 1 and "c1_15", 16 gives order 2 and "c2_16", and 0 gives "c0_0".
    /// </summary>
    public static string GetOldLevelSigniture(int chapterIndex, int levelIndex) {
        int order;
        if (levelIndex % 15 == 0) {
            order = levelIndex / 15;
        } else {
            order = (levelIndex / 15) + 1;
        }

        return "c" + order + "_" + levelIndex;
    }

    /// <summary>
    /// The chapter moves on only after a level number divisible by 15. For example, (1,15) returns
    /// 2 and (1,14) returns 1.
    /// </summary>
    public static int GetNextChapter(int curChapter, int curLevel) {
        if (curLevel % 15 == 0) {
            return curChapter + 1;
        } else {
            return curChapter;
        }
    }

    /// <summary>
    /// Levels are numbered continuously across chapters. The next level is curLevel + 1 even when
    /// GetNextChapter moves to a new chapter.
    /// </summary>
    public static int GetNextLevel(int curChapter, int curLevel) {
        return curLevel + 1;
    }
    
    /// <summary>
    /// Resources.Load takes a path relative to a Resources folder with no file extension. It
    /// returns null when no asset matches, and this method passes that null on.
    /// </summary>
    XmlElement loadXMLElement( string path ) {
        XmlDocument xmlDocument = null;
        XmlElement xmlRoot = null;

        TextAsset textAsset = (TextAsset)Resources.Load( path, typeof(TextAsset) );
        if( textAsset != null ) {
            xmlDocument = new XmlDocument();
            // With no resolver, external resources that the document refers to, such as an
            // external DTD, are not fetched during Load.
            xmlDocument.XmlResolver = null;
            // TextAsset.ToString returns the asset's text, which is parsed as a whole XML
            // document.
            xmlDocument.Load( new StringReader( textAsset.ToString() ) );
            xmlRoot = xmlDocument.DocumentElement;
        }
        else {
            return null;
        }

        return xmlRoot;
    }

	/// <summary>
	/// GetAttribute returns an empty string for a missing attribute. So title, view_size and
	/// clearType become "" when absent, and optional settings are applied only when their text is
	/// non-empty.
	/// </summary>
	void loadLevelData( XmlElement xmlRoot ) {

        string levelTypeStr     = xmlRoot.GetAttribute( "type" );
        if (!string.IsNullOrEmpty(levelTypeStr)) {
            levelType           = int.Parse(levelTypeStr);
        }

		title 					= xmlRoot.GetAttribute( "title" );
		viewSize 				= xmlRoot.GetAttribute( "view_size" );
		clearType 				= xmlRoot.GetAttribute( "clearType" ); 
		// This attribute is required. A missing one gives "", and XmlConvert.ToInt32 throws on "".
		missionTime 			= XmlConvert.ToInt32( xmlRoot.GetAttribute( "missionTime" ) );

        string lockSkillStr     = xmlRoot.GetAttribute("lockSkill");
        string[] lockSkillArray = lockSkillStr.Split(',');
        for (int i = 0; i < lockSkillArray.Length; i++) {
            lockSkillList.Add(lockSkillArray[i].Trim());
        }

		// A non-empty ai_delay must hold at least two comma-separated numbers, such as "0.5, 1.2",
		// or indexing the array throws.
		string aidelay 			= xmlRoot.GetAttribute("ai_delay");
        if (!aidelay.Equals(string.Empty)) {
			string[] array 		= aidelay.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
			defaultAIDelay.x 	= float.Parse( array[0].Trim() );
			defaultAIDelay.y 	= float.Parse( array[1].Trim() );
		}


		// Pairs are separated by commas and the two numbers within a pair by spaces. Pairs with
		// fewer than two numbers are skipped, so "10 20,30" yields only (10,20).
		string score 			= xmlRoot.GetAttribute("score");
        if (!score.Equals (string.Empty)) {
			string[] scoreArray = score.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
			foreach ( string gap in scoreArray ) {
				string[] splits = gap.Split(new string[]{" "}, StringSplitOptions.RemoveEmptyEntries);
				if ( splits.Length >= 2)
					scoreGapList.Add( new Vector2( float.Parse(splits[0]), float.Parse(splits[1]) ) );
			}
		}

		// The format is "failCount,timeCount", for example "3,60". Both parts are required once
		// the attribute is present, and int.Parse does no trimming of extra characters beyond
		// whitespace.
		string easymode 	= xmlRoot.GetAttribute ("easyModeType");
		if (!easymode.Equals (string.Empty)) {
			string[] array 	= easymode.Split (new string[]{","},StringSplitOptions.RemoveEmptyEntries);
			easymodeFailCount = int.Parse (array [0]);
			easymodeTimeCount = int.Parse (array [1]);

		}

		// The "mission" default is replaced only by a non-empty attribute.
		string mission 	= xmlRoot.GetAttribute ("mission");
		if (!mission.Equals (string.Empty)) {
			missionType = mission;

		}

		// A non-empty challengeTime needs three comma-separated numbers, such as "60,90,120".
		string challenge    = xmlRoot.GetAttribute("challengeTime");
		if ( !challenge.Equals(string.Empty) ) {
			string[] array      = challenge.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
			challengeTime.x     = float.Parse( array[0] );
			challengeTime.y     = float.Parse( array[1] );
			challengeTime.z     = float.Parse( array[2] );
		}

		// The value is kept as text. The default "0" stays when the attribute is absent or empty.
		string boxTypeStr = xmlRoot.GetAttribute ("boxType");
		if (!boxTypeStr.Equals (string.Empty)) {
			boxType = boxTypeStr;
		}
	}
		
	/// <summary>
	/// Only direct children of the root are scanned, in document order. The foreach casts every
	/// child node to XmlElement, so a comment or other non-element node directly under the root
	/// throws InvalidCastException.
	/// </summary>
	void loadCellData( XmlElement xmlRoot ) {
        foreach ( XmlElement xmlElement in xmlRoot ) {
			if ( xmlElement.Name.Equals("Cell") ) {
				cellDataList.Add( getCellData(xmlElement) );
			}
		}
	}

	void loadTutorialData( XmlElement xmlRoot ) {
		foreach ( XmlElement xmlElement in xmlRoot ) {
			if ( xmlElement.Name.Equals("Tutorial") ) {
				tutorialDataList.Add( getTutorial(xmlElement) );
			}
		}
	}

	void loadWallData( XmlElement xmlRoot ) {
		foreach ( XmlElement xmlElement in xmlRoot ) {
			if ( xmlElement.Name.Equals( "Wall" ) ) {
				wallDataList.Add ( getWallData( xmlElement ) );
			}
		}
	}

	void loadSwitchData( XmlElement xmlRoot ) {
		foreach ( XmlElement xmlElement in xmlRoot ) {
			if ( xmlElement.Name.Equals( "Switch" ) ) {
				switchDataList.Add ( getSwitchData( xmlElement ) );
			}
		}
	}

	/// <summary>
	/// Only the first Movement child is used and any later ones are ignored. The result is null
	/// when there is none, so every holder of movementData must allow null.
	/// </summary>
	MovementData loadMovementData( XmlElement xmlRoot ) {
		foreach ( XmlElement xmlElement in xmlRoot ) {
			if ( xmlElement.Name.Equals( "Movement" ) ) {
				return getMovementData ( xmlElement ); 
			}
		}
		return null;
	}

    /// <summary>
    /// Collects every Path child in document order. The list is empty, not null, when none exist.
    /// </summary>
    List<MovePath> loadPathData(XmlElement xmlRoot) {
        List<MovePath> pathList = new List<MovePath>();
        foreach (XmlElement xmlElement in xmlRoot) {
            if (xmlElement.Name.Equals("Path")) {
                pathList.Add(getMovePath(xmlElement));
            }
        }
        return pathList;
    }

    /// <summary>
    /// Most attributes are optional and replace defaults only when non-empty. appearMsg,
    /// disappearMsg and comment are assigned directly, so they become "" rather than null when
    /// absent.
    /// </summary>
    TutorialData getTutorial( XmlElement xmlElement ) {
        TutorialData tutorial   = new TutorialData();
        string imgStr           = xmlElement.GetAttribute("img");
        string posStr           = xmlElement.GetAttribute("pos");
        string[] posArr         = posStr.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
        string scaleStr         = xmlElement.GetAttribute("scale");
        string angle            = xmlElement.GetAttribute("angle");
        string basePosStr       = xmlElement.GetAttribute( "base_pos" );
        string sizeStr          = xmlElement.GetAttribute("size");
        string appearMsgStr     = xmlElement.GetAttribute("appear_msg");
        string disappearMsgStr  = xmlElement.GetAttribute("disappear_msg");
        string subMsg           = xmlElement.GetAttribute("sub_msg");
        string pause            = xmlElement.GetAttribute("pause");
        string comment          = xmlElement.GetAttribute("comment");
		string eventMsg			= xmlElement.GetAttribute("event_msg");
		string endPause         = xmlElement.GetAttribute("pause_end");
		string linkurl          = xmlElement.GetAttribute("link_url");
        tutorial.appearMsg      = appearMsgStr;
        tutorial.disappearMsg   = disappearMsgStr;
        tutorial.comment        = comment;
        if (!imgStr.Equals(string.Empty)) {
            tutorial.imgName    = imgStr;
        }
        // A pos that does not split into exactly two numbers leaves the position at Vector2.zero.
        if (posArr.Length == 2) {
            tutorial.pos        = new Vector2(float.Parse(posArr[0]), float.Parse(posArr[1]));
        }
        if (!scaleStr.Equals(string.Empty)) {
            tutorial.scale      = float.Parse(scaleStr);
        }
        if (!string.IsNullOrEmpty(sizeStr)) {
            tutorial.size       = float.Parse(sizeStr);
        }

        if (!angle.Equals(string.Empty)) {
            tutorial.angle      = float.Parse( angle );
        }

        if (!basePosStr.Equals(string.Empty)) {
            // The check is case-insensitive, so "Left" and "LEFT" both match. Any other non-empty
            // text gives CENTER, and an absent attribute keeps the enum's first value, CENTER.
            tutorial.basePos    = basePosStr.ToLower().Equals("left") ? TutorialData.BasePos.LEFT : TutorialData.BasePos.CENTER;
        }

        if (!pause.Equals(string.Empty)) {
            tutorial.pause      = pause;
        }

        if (!comment.Equals(string.Empty)) {
            tutorial.comment    = comment;
        }

		if (!eventMsg.Equals (string.Empty)) {
			tutorial.eventMsg 	= eventMsg;
		}

		if (!endPause.Equals(string.Empty)) {
			tutorial.endPause = endPause;
		}

        if (!subMsg.Equals(string.Empty)) {
            tutorial.subMsg     = subMsg;
        }

        if (!linkurl.Equals(string.Empty))
        {
            tutorial.linkurl = linkurl;
        }

        // Can be null when the Tutorial element has no Movement child.
        tutorial.movementData = loadMovementData(xmlElement);
        return tutorial;
	}


    /// <summary>
    /// seed, init_seed, max_seed and a two-part pos are required, and each throws on missing text.
    /// Each easy-mode value falls back to its normal counterpart. For example, seed="10" with no
    /// easymode_seed gives easymodeseed 10.
    /// </summary>
    CellData getCellData( XmlElement xmlElement ) {
        CellData data           = new CellData();

        string character        = xmlElement.GetAttribute("character");
        int seed                = int.Parse(xmlElement.GetAttribute( "seed" ));
        string easymodeseedstr  = xmlElement.GetAttribute("easymode_seed");
        int initSeed            = int.Parse(xmlElement.GetAttribute("init_seed"));
        int maxSeed             = int.Parse(xmlElement.GetAttribute("max_seed"));
        string easymodemaxseedstr = xmlElement.GetAttribute("easymode_max_seed");
        string posStr           = xmlElement.GetAttribute("pos");
        string[] pos            = posStr.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
        string ai               = xmlElement.GetAttribute("ai");
        string easymodeai       = xmlElement.GetAttribute("easymode_ai");
        string aiDelay          = xmlElement.GetAttribute("ai_delay");
        string easymodeaidelay  = xmlElement.GetAttribute("easymode_ai_delay");
        string eventInterval    = xmlElement.GetAttribute("interval");
		string easymodeevent    = xmlElement.GetAttribute("easymode_interval");
		string tid              = xmlElement.GetAttribute("tid");
        string appearTime       = xmlElement.GetAttribute("appearTime");
        string appearMsgStr     = xmlElement.GetAttribute("appear_msg");
        string king             = xmlElement.GetAttribute("king");
        string id               = xmlElement.GetAttribute("id");
        if (!id.Equals(string.Empty)) {
            data.id             = int.Parse(id);
        }

        if (!tid.Equals(string.Empty)) {
            data.tID            = int.Parse(tid);
        }

        if (!appearMsgStr.Equals(string.Empty)) {
            data.appearMsg      = appearMsgStr;
        }

        if ( !appearTime.Equals(string.Empty) ) {
            data.appearTime     = float.Parse( appearTime ) ;
        }

		// A name that matches none of the known characters leaves the enum at its default value.
		data.setCharacter( character );

        data.pos.x              = float.Parse(pos[0].Trim());
        data.pos.y              = float.Parse(pos[1].Trim());

        data.movementData       = loadMovementData(xmlElement);

        data.initSeed           = initSeed;
        data.seed               = seed;
        // The fallbacks below read fields already set on data. So each normal value must be
        // assigned before its easy-mode counterpart.
        if (!easymodeseedstr.Equals(string.Empty)) {
            data.easymodeseed   = int.Parse(easymodeseedstr);
        }
        else {
            data.easymodeseed   = data.seed;
        }
        data.maxSeed            = maxSeed;
        if (!easymodemaxseedstr.Equals(string.Empty)) {
            data.easymodemaxSeed = int.Parse(easymodemaxseedstr);
        }
        else {
            data.easymodemaxSeed = data.maxSeed;
        }
        data.ai                 = ai;
        if (!easymodeai.Equals(string.Empty)) {
            data.easymodeai     = easymodeai;
        }
        else {
            data.easymodeai     = data.ai;
        }
        if (!aiDelay.Equals(string.Empty)) {
            data.aiDelay        = float.Parse(aiDelay);
        }
        // When neither ai_delay nor easymode_ai_delay is given, both delays stay at the -1
        // sentinel.
        if (!easymodeaidelay.Equals(string.Empty)) {
            data.easymodeaidelay = float.Parse(easymodeaidelay);
        }
        else {
            data.easymodeaidelay = data.aiDelay;
        }
        // A missing interval is stored as -1, and a missing easymode_interval then copies that -1.
        data.eventInterval      = eventInterval.Equals( string.Empty ) ? -1 :float.Parse(eventInterval);

        if (!easymodeevent.Equals(string.Empty)) {
            data.easymodeeventInterval = float.Parse(easymodeevent);
        }
        else
        {
            data.easymodeeventInterval = data.eventInterval;
        }

        if (!king.Equals(string.Empty)) {
            data.king = king;
        }

        return data;
    }

	/// <summary>
	/// The id attribute is required. auto_play turns on for any non-empty value other than "0",
	/// such as "1" or "yes", and is off when absent.
	/// </summary>
	MovementData getMovementData( XmlElement xmlElement ) {
        MovementData data = new MovementData();

		int id                  = int.Parse(xmlElement.GetAttribute( "id" ));
        string typeStr          = xmlElement.GetAttribute("type").Trim();
        string autoPlayStr      = xmlElement.GetAttribute("auto_play").Trim();
        string appearMsgStr     = xmlElement.GetAttribute("appear_msg");
        bool isAutoPlay         = false;
        if (!autoPlayStr.Equals(string.Empty)) {
            isAutoPlay          = autoPlayStr.Equals("0") ? false : true;
        }

        if (!appearMsgStr.Equals(string.Empty)) {
            data.appearMsg      = appearMsgStr;
        }

        data.id                 = id;
        data.isAutoPlay         = isAutoPlay;
        data.type               = getStringToMoveType( typeStr );

        data.pathList           = loadPathData(xmlElement);
        return data;
	}

	/// <summary>
	/// Matching is case-insensitive and ignores surrounding spaces. Empty or unknown text falls
	/// back to LOOP, the same value as MovementData's default.
	/// </summary>
	Movement.Type getStringToMoveType( string str ) {
		str = str.Trim().ToLower();
		if ( str.Equals("latch") ) {
			return Movement.Type.LATCH;
		} else if ( str.Equals( "message" ) ) {
			return Movement.Type.MESSAGE;
		} else if ( str.Equals( "loop" ) ) {
			return Movement.Type.LOOP;
        } else if (str.Equals( "break" )) {
            return Movement.Type.BREAK;
        }

		return Movement.Type.LOOP;
	}

	/// <summary>
	/// The attribute indexer returns null for a missing attribute, so a Path without origin,
	/// destination or duration throws NullReferenceException. For example, origin="0,0"
	/// destination="100,50" duration="2" builds a path from (0,0) to (100,50) with duration 2.
	/// </summary>
	MovePath getMovePath( XmlElement node ) {
        string[] origin          = node.Attributes["origin"].Value.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
        string[] destination     = node.Attributes["destination"].Value.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
        string duration          = node.Attributes["duration"].Value;

        Vector2 originPos        = new Vector2(float.Parse(origin[0].Trim()), float.Parse(origin[1].Trim()));
        Vector2 destPos          = new Vector2(float.Parse(destination[0].Trim()), float.Parse(destination[1].Trim()));
        float durationM          = float.Parse(duration.Trim());

        MovePath path            = new MovePath(originPos, destPos, durationM, 0);
        return path;
	}

	/// <summary>
	/// Unlike cells, walls require appearTime. The wall type is always overwritten from "type", so
	/// a missing attribute replaces the default "1" with "".
	/// </summary>
	WallData getWallData( XmlElement xmlElement ) {
        WallData data           = new WallData();

        string pos              = xmlElement.GetAttribute("pos");
        string[] posArr         = pos.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);

        string angle            = xmlElement.GetAttribute("angle");

        float appearTime        = float.Parse(xmlElement.GetAttribute("appearTime"));

        string id               = xmlElement.GetAttribute("id");

        string itemType         = xmlElement.GetAttribute("itemType");

        if (!id.Equals(string.Empty)) {
            data.id             = int.Parse(id);
        }

		data.wallType           = xmlElement.GetAttribute("type").Trim();

        data.pos.x              = float.Parse(posArr[0].Trim());
        data.pos.y              = float.Parse(posArr[1].Trim());
        data.appearTime         = appearTime;

        if (!angle.Equals(string.Empty)) {
			// Only the z rotation is set, for example "90" gives (0,0,90). int.Parse rejects
			// fractional text such as "45.5".
			data.ang.z          = int.Parse( angle );
        }

        if (!itemType.Equals(string.Empty)) {
            data.itemType       = itemType;
        }

        data.movementData       = loadMovementData(xmlElement);
        return data;
	}

	/// <summary>
	/// appearTime and a two-part pos are required. switchType becomes "" when the type attribute is
	/// absent.
	/// </summary>
	SwitchData getSwitchData( XmlElement xmlElement ) {
        SwitchData data         = new SwitchData();

        string pos              = xmlElement.GetAttribute("pos");
        string[] posArr         = pos.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);

        string id               = xmlElement.GetAttribute("id");
        if (!id.Equals(string.Empty)) {
            data.id             = int.Parse(id);
        }

        string tid              = xmlElement.GetAttribute("tid");
        float appearTime        = float.Parse(xmlElement.GetAttribute("appearTime"));

        if (!tid.Equals(string.Empty)) {
            data.tID            = int.Parse(tid);
        }

		data.switchType         = xmlElement.GetAttribute("type").Trim();

        data.pos.x              = float.Parse(posArr[0].Trim());
        data.pos.y              = float.Parse(posArr[1].Trim());
        data.movementData       = loadMovementData(xmlElement);
        data.appearTime         = appearTime;

        return data;
	}

	/// <summary>
	/// Reads a gun element from the same kind of XML. Unlike the other builders, delay and count
	/// are required as well as pos.
	/// </summary>
	GunData getGunData( XmlElement xmlElement ) {
        GunData data            = new GunData();

        string pos              = xmlElement.GetAttribute("pos");
        string[] posArr         = pos.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);

        string angle            = xmlElement.GetAttribute("angle");
        string delay            = xmlElement.GetAttribute("delay");
        string count            = xmlElement.GetAttribute("count");

        data.pos.x              = float.Parse(posArr[0].Trim());
        data.pos.y              = float.Parse(posArr[1].Trim());

        if (!angle.Equals(string.Empty)) {
			data.ang.z          = int.Parse( angle );
        }

        data.delay              = float.Parse(delay);
        data.count              = int.Parse(count);

		data.movementData       = loadMovementData( xmlElement );

		return data;
	}
}

/// <summary>
/// Presentation settings for one tutorial step. A Tutorial element fills them, and unset text
/// fields keep the initializers shown.
/// </summary>
public class TutorialData {
    public enum BasePos {
        CENTER,
        LEFT
    }
	public 	string 			    appearMsg;
	public 	string 			    disappearMsg;
	public 	string 			    subMsg 					= string.Empty;
    public string linkurl = string.Empty;
	public 	string 			    imgName 				= string.Empty;
    public string               pause;
    public string               comment;
    public string               eventMsg;
    public string				endPause;
    public BasePos              basePos;
    public float                angle;
    public Vector2              pos 					= Vector2.zero;
    public float                scale                   = 1f;
    public float                size                    = 1f;
    public MovementData         movementData;

}

/// <summary>
/// Per-cell settings parsed from a Cell element. The -1 values mark timings that were not given.
/// checkcell and particle are not touched by the parser.
/// </summary>
public class CellData {
    public CellBase.Character   character;
    public int                  id;
    public int                  tID                     = -1;
    public int                  seed                    = 1;
    public int                  easymodeseed            = 1;
    public int					initSeed                = 20;
    public int                  maxSeed                 = 150;
    public int                  easymodemaxSeed         = 150;

    public Vector2              pos 					= Vector2.zero;

    public string               ai                      = string.Empty;
    public string               easymodeai              = string.Empty;
    public float                aiDelay                 = -1;
    public float                easymodeaidelay         = -1;

    public float                eventInterval           = -1;
    public float                easymodeeventInterval   = -1;
    public float                appearTime              = -1;
    public string               appearMsg               = string.Empty;
    public string               king                    = string.Empty;
    public MovementData         movementData;
    public bool                 checkcell               = false;
    public GameObject           particle;

    /// <summary>
    /// Each comparison lowercases its input, so "Chlory" and "CHLORY" both match. Unmatched text
    /// keeps the current character.
    /// </summary>
    public void setCharacter( string characterStr ) {
        if ( characterStr.ToLower().Equals( "chlory" ) ) {
			this.character 		= CellBase.Character.CHLORY;
        } else if ( characterStr.ToLower().Equals( "astral" ) ) {
			this.character 		= CellBase.Character.ASTRAL;
        } else if ( characterStr.ToLower().Equals( "fatty" ) ) {
			this.character 		= CellBase.Character.FATTY;
        } else if ( characterStr.ToLower().Equals( "nuclia" ) ) {
			this.character 		= CellBase.Character.NUCLIA;
        } else if ( characterStr.ToLower().Equals( "mivolia" ) ) {
			this.character 		= CellBase.Character.MIVOLIA;
        } else if ( characterStr.ToLower().Equals( "raddy" ) ) {
			this.character 		= CellBase.Character.RADDY;
        } else if ( characterStr.ToLower().Equals( "neutrality" ) ) {
			this.character 		= CellBase.Character.NEUTRALITY;
		}
	}
}
/// <summary>
/// Wall settings parsed from a Wall element. checkwall is not set by the parser.
/// </summary>
public class WallData {
    public int                  id;
	public string               wallType 				= "1";
	public string				itemType 				= "item";
    public Vector2              pos 					= Vector2.zero;
    public Vector3              ang                     = Vector3.zero;
    public float                appearTime              = -1;
    public MovementData         movementData;
    public bool                 checkwall               = false;
}

/// <summary>
/// Switch settings parsed from a Switch element. tID stays -1 when the tid attribute is absent.
/// </summary>
public class SwitchData {
    public int                  id;
    public int                  tID                     = -1;
    public string               switchType              = string.Empty;
    public Vector2              pos 					= Vector2.zero;
    public float                appearTime              = -1f;
    public MovementData         movementData;
    public bool                 checkswitch             = false;
}

/// <summary>
/// The movement attached to a cell, wall, switch, tutorial or gun. pathList holds the Path segments
/// in document order.
/// </summary>
public class MovementData {
    public int                  id;
    public Movement.Type        type                    = Movement.Type.LOOP;
    public bool                 isAutoPlay;
    public string               appearMsg               = string.Empty;
    public List<MovePath>       pathList                = new List<MovePath>();
}

/// <summary>
/// Gun settings built by getGunData. ang carries the rotation only on z.
/// </summary>
public class GunData {
    public Vector2              pos 					= Vector2.zero;
    public Vector3              ang                     = Vector3.zero;
    public float                delay;
    public int                  count;
    public MovementData         movementData;
}

/// <summary>
/// A 2D segment from pos1 to pos2 with intersection, length, angle and point-along-line helpers.
/// </summary>
public class Line2 {
    public Vector2 pos1 		= Vector2.zero;        // 점 P 
    public Vector2 pos2 		= Vector2.zero;        // 점 Q

    /// <summary>
    /// Only x and y are copied, so the z of both Vector3 inputs is dropped.
    /// </summary>
    public Line2( Vector3 pos1, Vector3 pos2 ) {
        setPos1 ( pos1 );
        setPos2 ( pos2 );
    }

    public Line2(Vector2 pos1, Vector2 pos2) {
        this.pos1   = pos1;
        this.pos2   = pos2;
    }

    public Line2(float x1, float y1, float x2, float y2) {
        pos1.x      = x1;
        pos1.y      = y1;
        pos2.x      = x2;
        pos2.y      = y2;
    }

    /// <summary>
    /// Builds a new instance on every read, so changing the returned segment does not affect later
    /// reads.
    /// </summary>
    public static Line2 zero {
        get {
            return new Line2(0, 0, 0, 0);
        }
    }

    public void setPos1( Vector3 pos ) {
        pos1.x = pos.x;
        pos1.y = pos.y;
    }

    public void setPos2( Vector3 pos ) {
        pos2.x = pos.x;
        pos2.y = pos.y;
    }

    // 선분과 선분
    public bool Intersect(Line2 other, out Vector2 intersectPos) {
        // Solves both segments in parametric form. div is the cross product of the two direction
        // vectors, and ta and tb are the fractions along this and other. For this (0,0)-(2,2) and
        // other (0,2)-(2,0), div=-8 and both fractions are -4/-8=0.5, giving (1,1). On a false
        // result, intersectPos stays zero.
        intersectPos    = Vector2.zero;
        float div       = ((other.pos2.y - other.pos1.y) 
        		                                    * (this.pos2.x - this.pos1.x))
                                                    - ((other.pos2.x - other.pos1.x) 
    		                                        * (this.pos2.y - this.pos1.y));
        if (div == 0) {
            return false; // 두 선분이 평행하거나 일치하는 경우
        }

        float undeterminateA    = ((other.pos2.x - other.pos1.x) 
                                                    * (this.pos1.y - other.pos1.y)) 
                                                    - ((other.pos2.y - other.pos1.y) 
                                                        * (this.pos1.x - other.pos1.x));
        float undeterminateB    = ((this.pos2.x - this.pos1.x) 
                                                    * (this.pos1.y - other.pos1.y)) 
                                                    - ((this.pos2.y - this.pos1.y) 
                                                        * (this.pos1.x - other.pos1.x));

        float ta                = undeterminateA / div;
        float tb                = undeterminateB / div;
        
        // Both fractions must lie within [0,1], so touching at an endpoint counts, but a crossing
        // of the extended lines outside either segment does not.
        if (ta < 0 || ta > 1 || tb < 0 || tb > 1) {
            return false;
        }
        
        // The point is rebuilt from this segment and ta alone. Using other and tb would give the
        // same point.
        intersectPos.x          = this.pos1.x + ta * (this.pos2.x - this.pos1.x);
        intersectPos.y          = this.pos1.y + ta * (this.pos2.y - this.pos1.y);


        return true; // 점
    }

    /// <summary>
    /// Wraps the two points in a temporary Line2 and returns the other overload's result unchanged.
    /// </summary>
    public bool Intersect( Vector2 pos1, Vector2 pos2, out Vector2 intersectPos ) {
        Line2 intersectLine     = new Line2(pos1, pos2);
        return Intersect(intersectLine, out intersectPos);
    }

    //선분의 거리
    public float Distance() {
        // Euclidean length of the segment. A zero-length segment gives 0, which makes Cos and Sin
        // divide by zero.
        float x             = pos2.x - pos1.x;
        float y             = pos2.y - pos1.y;
        return Mathf.Sqrt(x * x + y * y);
    }
    // 선분에서 방향으로 가는 벡터
    public Vector2 Difference() {
        return new Vector2( pos2.x - pos1.x, pos2.y - pos1.y);
    }

    // 선분의 앵글
    public float Angle() {
        Vector2 diff        = Difference();
        // Atan2 yields radians in [-π,π], which are converted to degrees measured from the
        // positive x axis.
        return Mathf.Atan2( diff.y, diff.x) * 180.0f / Mathf.PI;
    }
    // 선분의 역방향  앵글
    public float ReverseAngle() {
        // Angle is at least -180, so adding 180 keeps the value non-negative before the remainder.
        // For example, 90 gives 270, -90 gives 90 and 180 gives 0.
        return (Angle() + 180) % 360;
    }

    // 앵글의 코사인
    public float Cos() {
        // Cos and Sin give the unit direction from pos1 to pos2. A zero-length segment makes both
        // 0/0, which is NaN.
        return Difference().x / Distance();
    }
    // 앵글의 사인
    public float Sin() {
        return Difference().y / Distance();
    }

    // 선분상의 동적 위치
    public Vector2 PositionOf(float distance) {
        // The distance is not clamped. For (0,0)-(3,4), a distance of 10 gives (6,8), past pos2,
        // and a negative distance lands behind pos1.
        return new Vector2(  pos1.x + distance * Cos(),
                        pos1.y + distance * Sin()
                );
    }

    // 앵글을 이용한 시작위치 동적 위치 구하기
    public Vector2 PositionWithAngle(float distance, float angle) {
        // The angle is in degrees and pos2 plays no part. For example, distance 2 at angle 90
        // gives about pos1 + (0,2).
        float cos       = Mathf.Cos(angle / 180.0f * Mathf.PI);
        float sin       = Mathf.Sin(angle / 180.0f * Mathf.PI);

        return new Vector2( pos1.x + distance * cos,
                            pos1.y + distance * sin
                );
    }
    /// <summary>
    /// The caller supplies cos and sin directly. They are not normalized, so a non-unit pair scales
    /// the distance.
    /// </summary>
    public Vector2 PositionWithAngle(float distance, float cos, float sin) {
        return new Vector2( pos1.x + distance * cos,
                            pos1.y + distance * sin
                );
    }
}
