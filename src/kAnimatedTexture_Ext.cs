/*
 * Plays a sprite-sheet animation by rewriting the four UVs of the object's mesh every frame. The
 * frame index is the real time since Start or the last enable, times fps, so Time.timeScale has no
 * effect. With playOnce set, once the index passes totalCells all UVs collapse to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class kAnimatedTexture_Ext : MonoBehaviour
{
    public int colCount = 4;
    public int rowCount = 4;
    public int rowNumber = 0;
    public int colNumber = 0;
    public int totalCells = 4;
    public int fps = 10;
    public bool playOnce = true;

    Vector2 offset = new Vector2();
    Mesh showMesh;
    public float startTime;

  // Use this for initialization
  void Start ()
  {
        // MeshFilter.mesh returns this object's own mesh instance, so the UV changes don't reach
        // other objects that share the asset.
        showMesh = GetComponent<MeshFilter>().mesh;
        startTime = Time.realtimeSinceStartup;
    }
	
  // Update is called once per frame
  void Update ()
  {
    SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
  }

    void OnEnable()
    {
        startTime = Time.realtimeSinceStartup;
    }

    void OnDisable()
    {
    }

  void SetSpriteAnimation ( int colCount , int rowCount , int rowNumber , int colNumber , int totalCells , int fps )
  {
    int _offsetIndex = (int)( ( Time.realtimeSinceStartup - startTime ) * fps );
        if (_offsetIndex <= totalCells || !playOnce)
        {
            // Example with the defaults (4×4 grid, fps 10, totalCells 4, row and column 0): after
            // 0.25 s the index is 2, so u = 2, v = 0, the cell size is 0.25 and the offset is
            // (0.5, 0.75). Rows count down from the top of the texture.
            _offsetIndex %= totalCells;

            Vector2 _size = new Vector2(1.0f / colCount, 1.0f / rowCount);

            int _u = _offsetIndex % colCount;
            float _v = _offsetIndex / colCount;

            offset = new Vector2((_u + colNumber) * _size.x, 1.0f - _size.y - (_v + rowNumber) * _size.y);

            List<Vector2> uv = new List<Vector2>();
            uv.Add(offset);
            uv.Add(offset + _size);
            uv.Add(offset + new Vector2(_size.x, 0));
            uv.Add(offset + new Vector2(0, _size.y));

            showMesh.uv = uv.ToArray();
        }
        else
        {
            List<Vector2> uv = new List<Vector2>();
            uv.Add(new Vector2(0,0));
            uv.Add(new Vector2(0,0));
            uv.Add(new Vector2(0,0));
            uv.Add(new Vector2(0,0));

            showMesh.uv = uv.ToArray();
        }
  }
}
