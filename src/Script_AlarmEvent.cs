/*
 * Shows a flat alarm sign for one event type and plays it in three stages before handing off to
 * the UI. StartAlarm picks the first grey texture for the type and turns the renderer on. Update
 * then runs stage 0, where the quad swells from scale 1 to about 1.35 and shrinks back. In stage 1
 * the colour dims, the texture switches to the second image and the sign is held. In stage 2
 * StartEvent is called on a UI camera object and the sign is hidden. StopAlarm, InterceptAlarm and
 * SetPause act from outside, and all of them share the stage fields that StartAlarm resets.
 */
using UnityEngine;

public class Script_AlarmEvent : MonoBehaviour
{
    private MeshFilter _meshFilter;
    private MeshRenderer _meshRenderer;
    private Mesh _mesh;
    /// <summary>
    /// Assigned to the renderer in Start; its colour and mainTexture are later changed through the
    /// renderer's material.
    /// </summary>
    public Material Alarm1;

    public int typeEvent;
    /// <summary>
    /// Each of the three arrays needs at least two entries: index 0 is shown when the alarm starts
    /// and index 1 after the fade in stage 1.
    /// </summary>
    public Texture[] GreyFruit;
    public Texture[] GreyGuest;
    public Texture[] GreyIce;

    public bool bStartAlarm;
    /// <summary>
    /// Stage of the running alarm: 0 grow and shrink, 1 fade and hold, 2 hand off to the UI.
    /// </summary>
    private int  iStatus;

    private float timeAlarm;     //motion total time
    private bool bBirth = true;   //bBirth=true->생성, bBirth=false->소멸.
    private bool bPause;        //avoid when game is pause. 20150427    
    private float scalefactor = 1.0f;
    private float fAlpha = 1.0f;   //alpha 
    /// <summary>
    /// Seconds spent in stage 1, compared against timeAlarm.
    /// </summary>
    private float timefactor;
    private bool bChangeTexture;


    // Use this for initialization
    void Start ()
    {
        _meshFilter = gameObject.AddComponent<MeshFilter>();
        _meshRenderer = gameObject.AddComponent<MeshRenderer>();

        _mesh = _meshFilter.mesh;
        if(_mesh != null)
            _mesh.Clear();
        else
        {
            _mesh = new Mesh();
            _meshFilter.mesh = _mesh ;
        }

        // The quad spans x 1 to 3 and y 0 to 2 in local space, so scaling around the origin also
        // moves it: at scale 1.35 it covers x 1.35 to 4.05.
        _mesh.vertices = new []{
                new Vector3(1, 2f,    0),
                new Vector3(3, 2f,    0),
                new Vector3(1, 0,    0),
                new Vector3(3, 0,    0) };

        _meshRenderer.material = Alarm1;
        
        _mesh.uv = new []{
                new Vector2(0, 1),
                new Vector2(1, 1),
                new Vector2(0, 0),
                new Vector2(1, 0) };

        // The triangles 0-1-2 and 2-1-3 make the quad.
        _mesh.triangles = new []{ 0, 1, 2, 2, 1, 3 };
        _mesh.RecalculateNormals();

        // The sign stays hidden until StartAlarm picks a texture and enables the renderer.
        _meshRenderer.enabled = false;

        bStartAlarm = false;
        timeAlarm = 2.0f;

        bBirth = true;
        scalefactor = 1.0f;
        iStatus = 0;

        timefactor = 0.0f;
        fAlpha = 1.0f; 
        bChangeTexture = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        //비활성상태의 경우에는 아무것도 하지 않는다.
        if (bStartAlarm == false)
            return;

        if (bPause) //avoid when game is pause. 20150427
            return;

        if(iStatus == 0) //생성
        {
            if (bBirth)  //생성
            {
                // The quad grows at half a unit per second, so reaching 1.35 from 1 takes about
                // 0.7 seconds; shrinking back at a third per second takes about 1.05 seconds.
                if (scalefactor < 1.35f)
                    scalefactor += Time.deltaTime / 2.0f;
                else
                    bBirth = false;
            }
            else //소멸
            {
                if (scalefactor > 1.0f)
                    scalefactor -= Time.deltaTime / 3.0f;
                else
                {
                    bBirth = true;
                    // Stage 1 begins with the scale back at or just under 1.
                    iStatus = 1;
                }
            }

            transform.localScale = new Vector3(scalefactor, scalefactor, 1f);
        }
        else if(iStatus == 1) //유지
        {
            timefactor += Time.deltaTime;
            // All channels fade by one unit per second until fAlpha drops to 0.65, which takes
            // about 0.35 seconds. The alpha channel is fAlpha times 1.5, so it starts at 1.5 and
            // ends near 0.98.
            if (bChangeTexture == false && fAlpha > 0.65f)   //texture을 전환하지 못한 경우
            {
                fAlpha -= Time.deltaTime;
                _meshRenderer.material.color = new Color(fAlpha, fAlpha, fAlpha, fAlpha * 1.5f);
            }
            else     //texture을 전환한 후
            {
                // Once set, this branch repeats on every remaining frame of stage 1, reapplying
                // the second texture and full white.
                bChangeTexture = true;
                ChangeGreyTexture(typeEvent);
                _meshRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
            

            // timefactor counts from the start of stage 1, so the fade is part of the two seconds
            // of timeAlarm.
            if (timefactor >= timeAlarm)
            {
                iStatus = 2;
                timefactor = 0.0f;
            }
        }
        else if(iStatus == 2) //소멸
        {
            // Levels 1, 3 and 8 use one UI object and every other level uses Camera_UI24; the
            // multiplayer flag picks the Net or single-player script on it.
            int level = gameManager.instance._GameLevel;
            bool bNet = gameManager.instance._IsMulGameMode;
            if (bNet == true)
            {
                if ((level == 1) || (level == 3) || (level == 8))
                    GameObject.Find("Camera_UI_Net").GetComponent<Script_Play_Net_UI>().StartEvent();
                else
                    GameObject.Find("Camera_UI24").GetComponent<Script_Play_Net_UI24>().StartEvent();
            }
            else
            {
                if ((level == 1) || (level == 3) || (level == 8))
                    GameObject.Find("Camera_UI").GetComponent<Script_Play_Sgl_UI>().StartEvent();
                else
                    GameObject.Find("Camera_UI24").GetComponent<Script_Play_Sgl_UI24>().StartEvent();
            }
            // Clearing bStartAlarm makes Update return early, so StartEvent runs only once per
            // alarm; iStatus stays 2 until StartAlarm or a stop resets it.
            bStartAlarm = false;
            _meshRenderer.enabled = false;
        }
    }

    /// <summary>
    /// While paused, Update returns before touching any timer, so the animation resumes where it
    /// stopped.
    /// </summary>
    public void SetPause(bool bon)    //to avoid when gameis pause   20150427
    {
        bPause = bon;
    }

    /// <summary>
    /// Resets every stage field, so a call restarts the sequence even while an alarm is running.
    /// Type 0, 1 or 2 selects the fruit, guest or ice textures; any other type leaves the renderer
    /// off but still sets bStartAlarm.
    /// </summary>
    public void StartAlarm(int type)
    {
        typeEvent = type;
        bBirth = true;
        scalefactor = 1.0f;
        timefactor = 0.0f;
        fAlpha = 1.0f;
        bChangeTexture = false;
        StartChangeTexture(typeEvent);
        bStartAlarm = true;
        iStatus = 0;

    }
    public void StopAlarm()
    {
        bStartAlarm = false;
        iStatus = 0;
        _meshRenderer.enabled = false;
    }
    //이벤트 발동중 블럭깨기/블럭색변환을 하면 이벤트발동을 멈춘다
    public void InterceptAlarm(bool bcolor, bool bbreak) //0,1->fruit,코끼리,2->ice
    {
        // A colour change cancels only types 0 and 1, and a break cancels only type 2; when bcolor
        // is true the bbreak check is skipped.
        if (bcolor)
        {
            if (bStartAlarm == true)
            {
                if (typeEvent == 0 || typeEvent == 1)
                {
                    bStartAlarm = false;
                    iStatus = 0;
                    _meshRenderer.enabled = false;
                }          
            }
            return;
        }
        if (bbreak)
        {
            if (bStartAlarm == true)
            {
                if (typeEvent == 2)
                {
                    bStartAlarm = false;
                    iStatus = 0;
                    _meshRenderer.enabled = false;
                }
            }
            return ;
        }
    }

    /// <summary>
    /// Besides choosing texture index 0, this is where the renderer is turned on; an unknown type
    /// gets the fruit texture with the renderer off.
    /// </summary>
    void StartChangeTexture(int type)
    {
        switch (type)
        {
            case 0:
                _meshRenderer.material.mainTexture = GreyFruit[0];
                _meshRenderer.enabled = true;     
                break;
            case 1:
                _meshRenderer.material.mainTexture = GreyGuest[0];
                _meshRenderer.enabled = true;
                break;
            case 2:
                _meshRenderer.material.mainTexture = GreyIce[0];
                _meshRenderer.enabled = true;
                break;
            default:
                _meshRenderer.material.mainTexture = GreyFruit[0];
                _meshRenderer.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Called every frame once stage 1 has finished fading; an unknown type hides the renderer.
    /// </summary>
    void ChangeGreyTexture(int type)
    {
        switch (type)
        { 
            case 0:
                _meshRenderer.material.mainTexture = GreyFruit[1];     
                break;
            case 1:
                _meshRenderer.material.mainTexture = GreyGuest[1];
                break;
            case 2:
                _meshRenderer.material.mainTexture = GreyIce[1];
                break;
            default:
                _meshRenderer.material.mainTexture = GreyFruit[1];
                _meshRenderer.enabled = false;
                break;
        }
    }


}
