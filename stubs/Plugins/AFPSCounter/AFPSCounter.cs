// Stand-in for Code Stage's Advanced FPS Counter: it counts frames over real time and keeps the
// last reading in fpsCounter.LastValue; it draws no labels (their anchors and offset are kept as
// set). Uses src's own AFPSCounterOperationMode and LabelAnchor.
using CodeStage.AdvancedFPSCounter.Labels;
using UnityEngine;

namespace CodeStage.AdvancedFPSCounter
{
	public class AFPSCounter : MonoBehaviour
	{
		public static AFPSCounter Instance { get; private set; }

		public bool keepAlive;
		public AFPSCounterOperationMode OperationMode = AFPSCounterOperationMode.Normal;
		public Vector2 AnchorsOffset;
		public FPSCounterData fpsCounter = new FPSCounterData();
		public BaseCounterData memoryCounter = new BaseCounterData();
		public BaseCounterData deviceInfoCounter = new BaseCounterData();

		int _frames;
		float _since;

		void Awake()
		{
			Instance = this;
			_since = Time.realtimeSinceStartup;
		}

		void Start()
		{
			if (keepAlive)
				DontDestroyOnLoad(gameObject);
		}

		void Update()
		{
			if (OperationMode == AFPSCounterOperationMode.Disabled)
				return;
			_frames++;
			float elapsed = Time.realtimeSinceStartup - _since;
			if (elapsed < fpsCounter.UpdateInterval)
				return;
			fpsCounter.LastValue = (int)(_frames / elapsed);
			_frames = 0;
			_since += elapsed;
		}
	}

	public class BaseCounterData
	{
		public LabelAnchor Anchor;
	}

	public class FPSCounterData : BaseCounterData
	{
		public float UpdateInterval = 0.5f;
		public bool resetAverageOnNewScene;
		public bool resetMinMaxOnNewScene;
		public int LastValue;
	}
}
