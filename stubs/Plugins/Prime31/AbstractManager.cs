// Stand-in for Prime31's AbstractManager, the hidden "prime[31]" object through which the plug-ins'
// Java side answers Unity. The stand-ins queue their answers here, and it raises them on the next
// frame, as the plug-ins' callbacks would arrive after the call that asked for them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	internal class AbstractManager : MonoBehaviour
	{
		static AbstractManager _instance;
		static readonly Queue<Action> _answers = new Queue<Action>();

		internal static void post(Action answer)
		{
			// A new object means the engine was reset: answers left for the old world are dropped.
			if (_instance == null)
			{
				_answers.Clear();
				GameObject go = new GameObject("prime[31]");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AbstractManager>();
			}
			_answers.Enqueue(answer);
		}

		void Update()
		{
			// Answers posted while these run wait for the next frame.
			for (int n = _answers.Count; n > 0; n--)
				_answers.Dequeue()();
		}
	}
}
