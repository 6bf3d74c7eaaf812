/*
 * Builds a textured background quad in Awake and gives it the assigned material. The quad is 10
 * units wide, from x -5 to 5, and 2 units tall, from y 0 to 2, in local space.
 */
using UnityEngine;

public class Script_BackgroundPlane : MonoBehaviour {

    private MeshFilter _meshFilter;
    private MeshRenderer _meshRenderer;
    private Mesh _mesh;

    public Material _material;

	// Use this for initialization
	void Awake ()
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


        _mesh.vertices = new []{
                new Vector3(-5f, 2f,    0),
                new Vector3(5f, 2f,    0),
                new Vector3(-5f, 0f,    0),
                new Vector3(5f, 0,    0) };

        // The top-right corner samples u 0.8 while the bottom-right samples u 1, so the two right
        // corners map to different texture columns.
        _mesh.uv = new []{
                new Vector2(0, 1),
                new Vector2(0.8f, 1),
                new Vector2(0, 0),
                new Vector2(1, 0) };

        _mesh.triangles = new []{ 0, 1, 2, 2, 1, 3 };
        _mesh.RecalculateNormals();


        _meshRenderer.material = _material;
	}
	

}
