using UnityEngine;

public class RenderQueueModifier : MonoBehaviour
{
	#region type
	
	/// <summary>
	/// The position of renderqueue.
	/// </summary>
	public enum RenderType
	{
		FRONT,
		BACK
	}
	
	#endregion
	
	#region private members
	
	private Renderer[] _renderers;
	
	private int _lastQueue;
	
	#endregion
	
	#region public members

	/// <summary>
	/// The target want to reference.
	/// </summary>
	public UIWidget target;
	
	/// <summary>
	/// The type of RenderQueue.
	/// </summary>
	public RenderType type;
	
	#endregion
	
	void Start()
	{
		_renderers = GetComponentsInChildren<Renderer>();
	}
	
	void FixedUpdate()
	{
		// NGUI builds the draw call lazily, so nothing runs until the widget has one.
		if(target == null || target.drawCall == null)
		{
			return;
		}
		
		int queue = target.drawCall.renderQueue;
		
		// One above the widget's queue draws these renderers in front of it, one below draws them
		// behind.
		queue += type == RenderType.FRONT ? 1 : -1;
		
		// Only writes when the queue changes, because .material creates a material instance per
		// renderer.
		if(_lastQueue != queue)
		{
			_lastQueue = queue;
			
			foreach(Renderer renderer in _renderers)
			{
				renderer.material.renderQueue = _lastQueue;
			}
		}
	}
}
