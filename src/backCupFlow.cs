/*
 * Builds a 10-by-10 quad from four vertices at Awake and assigns the inspector material to it.
 * While flowing, Update scrolls that material's main texture offset diagonally. StartFlowCup and
 * StopFlowCup turn the scrolling on and off.
 */
using UnityEngine;

public class backCupFlow : MonoBehaviour {
	
	MeshFilter _meshFilter;
	MeshRenderer _meshRenderer;
    Mesh _mesh;
		
	public Material _materials;
	bool	bFlow = false;
	Vector2 _texOffset = Vector2.zero;
	
	// Use this for initialization
	void Awake () {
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
		
		 //정점 4개로 사각형 만들기
        _mesh.vertices = new[] 
        {
            new Vector3(-5.0f, 5.0f, 0),
            new Vector3(5.0f, 5.0f, 0),
            new Vector3(-5.0f, -5.0f, 0),
           	new Vector3(5.0f, -5.0f, 0)
        };
	
		// Setting sharedMaterial makes the offset changes in Update apply to every renderer that
		// uses this material.
		_meshRenderer.sharedMaterial = _materials;
		
        //매쉬의 UV 설정
        _mesh.uv = new Vector2[]
        {
            new Vector2(0, 1),
            new Vector2(1, 1),
            new Vector2(0, 0),
            new Vector2(1, 0)
        };

        //버텍스의 인덱스
        _mesh.triangles = new[]
        {
			0, 1, 2,
			2, 1, 3
        };
		
        _mesh.RecalculateNormals();
    }	
	// Update
	void Update ()
	{
		if(bFlow){
			// The offset moves half a unit per second; after about two seconds y passes 1 and both
			// axes reset to zero.
			_texOffset.x -= Time.deltaTime / 2;
			_texOffset.y += Time.deltaTime / 2;
			_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", _texOffset);
			
			if(_texOffset.y > 1)
				_texOffset	= Vector2.zero;
		}
	}
	
	public void StartFlowCup()
	{
		bFlow	= true;
	}
	
	
	public void StopFlowCup()
	{
		bFlow	= false;
	}
	
}
