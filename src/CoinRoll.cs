/*
 * Cycles through _texture as a frame animation, one texture per physics step, and can destroy the
 * object after destroyTime seconds.
 */
using UnityEngine;

public class CoinRoll : MonoBehaviour {

    public float destroyTime;

    public Texture2D[] _texture = new Texture2D[16];
    public int count = 0;
    // Use this for initialization
    void Start()
    {
    }

    void FixedUpdate()
    {
        ChangeRender();
    }

    void ChangeRender()
    {
        if (count < _texture.Length)
        {
            renderer.material.mainTexture = _texture[count];
            count++;
        }
        else
        {
            // At the end the counter resets without setting a texture, so the last frame holds one
            // extra step.
            count = 0;
        }

        if (destroyTime != 0)
        {
            Destroy(this.gameObject, destroyTime);
        }
    }
}
