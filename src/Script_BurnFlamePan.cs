/*
 * Draws one animated flame quad. Awake builds the quad, loads two three-frame texture sets from
 * Resources and leaves the renderer off. SetFlameOn picks a set and shows the quad, and Update
 * then cycles the frames until the flame is switched off.
 */
using UnityEngine;

public class Script_BurnFlamePan : MonoBehaviour {

    private MeshFilter _meshFilter;
    private MeshRenderer _meshRenderer;
    private Mesh _mesh;
    public Material mtrFlame;
    /// <summary>
    /// Frames of the "double" set; txFlame2 holds the "quick" set, and both are indexed 0 to 2 by
    /// indexFlame.
    /// </summary>
    private Texture[] txFlame1 = new Texture[3];
    private Texture[] txFlame2 = new Texture[3];

    private bool bOnFlame;
    private float fTime;

    private int indexFlame;
    private bool isDouble;

    /// <summary>
    /// Read in Awake, so it must be set before the object wakes: 0 places the quad at x 5.2 to
    /// 13.2, and any other value at x 4.6 to 12.6.
    /// </summary>
    public  int whichDir;       //0 or 1

    // Use this for initialization
    void Awake()
    {
        _meshFilter = gameObject.AddComponent<MeshFilter>();
        _meshRenderer = gameObject.AddComponent<MeshRenderer>();

        _mesh = _meshFilter.mesh;
        if (_mesh != null)
            _mesh.Clear();
        else
        {
            _mesh = new Mesh();
            _meshFilter.mesh = _mesh;
        }

        SetTexture();
        if (whichDir == 0)
        {
            // The quad is 8 units wide and 20 tall, placed at z 32 in local space.
            _mesh.vertices = new[]{
                    new Vector3(5.2f, 13.2f, 32.0f),
                    new Vector3(13.2f, 13.2f, 32.0f),
                    new Vector3(5.2f, -6.8f, 32.0f),
                    new Vector3(13.2f, -6.8f, 32.0f) };
        }
        else
        {
            _mesh.vertices = new[]{
                    new Vector3(4.6f, 13.2f, 32.0f),
                    new Vector3(12.6f, 13.2f, 32.0f),
                    new Vector3(4.6f, -6.8f, 32.0f),
                    new Vector3(12.6f, -6.8f, 32.0f) };
        }

        _mesh.uv = new[]{
                new Vector2(0, 1),
                new Vector2(0.8f, 1),
                new Vector2(0, 0),
                new Vector2(1, 0) };

        _mesh.triangles = new[] { 0, 1, 2, 2, 1, 3 };
        _mesh.RecalculateNormals();

        // SetTexture on mtrFlame changes the material asset itself, so every renderer sharing that
        // material shows the same frame.
        _meshRenderer.sharedMaterial = mtrFlame;
        _meshRenderer.enabled = false;
    }

    void SetTexture()
    {
        txFlame1[0] = (Texture)Resources.Load("SpritePlay/firedouble01");
        txFlame1[1] = (Texture)Resources.Load("SpritePlay/firedouble02");
        txFlame1[2] = (Texture)Resources.Load("SpritePlay/firedouble03");

        txFlame2[0] = (Texture)Resources.Load("SpritePlay/firequick01");
        txFlame2[1] = (Texture)Resources.Load("SpritePlay/firequick02");
        txFlame2[2] = (Texture)Resources.Load("SpritePlay/firequick03");

        // Shows the first double frame before any animation runs.
        mtrFlame.SetTexture("_MainTex", txFlame1[0]);
    }

    void Destroy()
    {
        Resources.UnloadUnusedAssets();
    }

    void Update()
    {
        if (bOnFlame)
        {
            // Advances ten frames per second, and the integer part modulo 3 gives the frame: fTime
            // 7.4 shows frame 1.
            fTime += 10 * Time.deltaTime;
            indexFlame = (int)fTime % 3;

            if (isDouble)
            {
                mtrFlame.SetTexture("_MainTex", txFlame1[indexFlame]);
            }
            else
            {
                mtrFlame.SetTexture("_MainTex", txFlame2[indexFlame]);
            }
        }
    }

    public void SetFlameOn(bool bOn, int type)
    {
        if (bOn == true)
        {
            // Type 1 selects the quick frames; 0 and any other value select the double frames.
            switch (type)
            {
                case 0:
                    isDouble = true;
                    break;
                case 1:
                    isDouble = false;
                    break;
                default:
                    isDouble = true;
                    break;
            }
            // Restarting from zero makes every switch-on begin at frame 0.
            fTime = 0;
            bOnFlame = true;
            _meshRenderer.enabled = true;
           
        }
        else
        {
            bOnFlame = false;
            _meshRenderer.enabled = false;
        }
    }

}
