using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class Radar : MonoBehaviour {

    /// Textures to be used on radar
    public Texture blip;
    /// <summary>
    /// Used instead of blip for objects whose EnemyAI reports isChasing.
    /// </summary>
    public Texture blipChasing;
    public Texture radarBG;
    
    /// Object that will be in the center of the radar
    public Transform centerObject;
    
    public float mapScale = 0.3f;
    public int mapSizePercent = 15;
    /// <summary>
    /// Used to determine wether we need EnemyAI script (set to true)
    /// or we'll just color them to be different (set to false and setup enemyTag
    /// (a good example would be friend and faction elements)
    /// 
    /// IMPORTANT NOTE: Script is repeatedly checking if it has changed, so
    /// if you care about performance, turn this off and just set
    /// enemyTag to the tag you're going to use for your enemies.
    /// 
    /// </summary>
    public bool checkAIscript = true;
    /// <summary>
    /// This tag matchtes the tags of objects which are displayed on minimap example Enemy or Player also matched on AI script
    /// </summary>
    public string enemyTag = "Portal";
    public enum radarLocationValues {
        topLeft,
        topCenter,
        topRight,
        middleLeft,
        middleCenter,
        middleRight,
        bottomLeft,
        bottomCenter,
        bottomRight,
        custom
    }
    public radarLocationValues radarLocation = radarLocationValues.bottomLeft;
    /// <summary>
    /// Places mapCenter from the chosen corner or edge; blips are drawn only inside this size.
    /// </summary>
    public float mapWidth = 268, mapHeight = 76;
    private Vector2 mapCenter;
    public Vector2 mapCenterCustom = new Vector2(0,0);

    /// <summary>
    /// The map centre is computed once, so a later screen resize or location change leaves it stale
    /// until this runs again.
    /// </summary>
    public void Start() {
        setMapLocation();
    }
    
    public void OnGUI() {
        // center pos
        float cx = centerObject.transform.position.x * mapScale;
        float cz = centerObject.transform.position.z * mapScale;
        // set radar items
        DrawBlipsForEnemies();
    }

    /// <summary>
    /// Draws one 12x12 blip at the target's offset from centerObject, rotated so the centre
    /// object's heading points up on the radar.
    /// </summary>
    public void drawBlip(GameObject go , Texture aTexture) {
        Vector3 center =  centerObject.position; 
        Vector3 enemyPos = go.transform.position;
        float dist = Vector3.Distance( center , enemyPos);
        float deltaX = center.x - enemyPos.x;
        float deltaZ = center.z - enemyPos.z;

        // we compute our angle and do some adjusting
        float Angle =  (Mathf.Atan2(deltaX , deltaZ) * Mathf.Rad2Deg) - 270 - (centerObject.eulerAngles.y);  
        
        // we assign the values and convert angles to radians
        float rX = dist * Mathf.Cos(Angle * Mathf.Deg2Rad );
        float rZ = dist * Mathf.Sin(Angle * Mathf.Deg2Rad );
        
        // With mapScale 0.3, a target 100 units away lands 30 pixels from mapCenter.
        rX *= mapScale; // again scaling our blip
        rZ *= mapScale;

		// Blips are drawn only inside the mapWidth by mapHeight box around mapCenter.
		if(Mathf.Abs(rX) < mapWidth / 2 && Mathf.Abs(rZ) < mapHeight / 2) {
			GUI.DrawTexture( new Rect( mapCenter.x + rX , mapCenter.y + rZ  , 12 , 12 ) , aTexture );
		}
        if(deltaX > -350 && deltaX < 330 && deltaZ >  -1100 && deltaZ < 1100) {
        }
    }
   
    /// <summary>
    /// Draws every object tagged enemyTag each GUI pass; an empty result draws nothing.
    /// </summary>
    public void DrawBlipsForEnemies() {
        
        GameObject[] gos;
        // find our enemies 
        gos = GameObject.FindGameObjectsWithTag(enemyTag);
        float closestDistance = Mathf.Infinity ;
        Vector3 position = transform.position ;

        foreach (GameObject go in gos) {
            Texture t = blip;
            if(checkAIscript) {
                // With checkAIscript on, every tagged object must carry EnemyAI, since the result
                // is used without a null check.
                EnemyAI script = go.GetComponent( "EnemyAI" ) as EnemyAI ;
                if(script.isChasing) {
                    t = blipChasing;
                }
            }
            drawBlip(go , t);
        }
    }
    
    /// <summary>
    /// Screen-space centres measure y downward from the top, matching GUI coordinates.
    /// </summary>
    public void setMapLocation() {
        if(radarLocation == radarLocationValues.topLeft) {
            mapCenter = new Vector2(mapWidth/2 , mapHeight/2 );
        }else if(radarLocation == radarLocationValues.topCenter) {
            mapCenter = new Vector2(Screen.width/2 , (mapHeight/2) );
        }else if(radarLocation == radarLocationValues.topRight) {
			mapCenter = new Vector2(Screen.width - (mapWidth / 2) , (mapHeight / 2) );
        }else if(radarLocation == radarLocationValues.middleLeft) {
            mapCenter = new Vector2(mapWidth/2 , Screen.height/2 );
        }else if(radarLocation == radarLocationValues.middleCenter) {
            mapCenter = new Vector2(Screen.width/2 , Screen.height/2 );
        }else if(radarLocation == radarLocationValues.middleRight) {
            mapCenter = new Vector2(Screen.width - (mapWidth/2) , Screen.height/2 );
        }else if(radarLocation == radarLocationValues.bottomLeft) {
            mapCenter = new Vector2(mapWidth/2 , Screen.height - (mapHeight/2) );
        }else if(radarLocation == radarLocationValues.bottomCenter) {
            mapCenter = new Vector2(Screen.width/2 , Screen.height - (mapHeight/2) );
        }else if(radarLocation == radarLocationValues.bottomRight) {
            mapCenter = new Vector2(Screen.width - (mapWidth/2) , Screen.height - (mapHeight/2) );
        }else if(radarLocation == radarLocationValues.custom) {
            // Custom location uses mapCenterCustom as given, in screen pixels.
            mapCenter = mapCenterCustom;
        }
    }
}
