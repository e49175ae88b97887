/*
 * On Start, sets the render queue of every material on the Renderers of this object and its
 * children to 2502.
 */
using UnityEngine;

public class RenderQueue : MonoBehaviour
{
    private int _renderQueue = 2502;

    // Use this for initialization
    void Start()
    {
        var renderers = transform.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            // Reading Renderer.materials gives this renderer its own material instances, so other
            // objects that share those materials keep their queue.
            var materials = renderers[i].materials;
            for (int j = 0; j < materials.Length; j++)
            {
                materials[j].renderQueue = _renderQueue;
            }
        }
    }
}
