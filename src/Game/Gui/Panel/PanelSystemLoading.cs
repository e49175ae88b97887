using System;
using Game.Core.Extension;
using Game.Core.Gui.Panel;
using Game.Gui.Panel.Interface;
using UnityEngine;

namespace Game.Gui.Panel
{
	/// <summary>
	/// Class, who is in charge of System Loading panel of GUI
	/// </summary>
	public class PanelSystemLoading : PanelBase, ILoadingBehavior
	{
		[SerializeField]
		UIProgressBar progressBar;
		public GameObject model;
		public Transform from;
		public Transform to;

		UIPlayTween playTween;
		float _progress;
		float _factor;

		bool _flyedIn;
		bool _flyedOut;
		bool _waitFly;


		public bool isAdding;

		/// <summary>
		/// 正在加载中，用于特殊阶段的判断
		/// 
		/// </summary>
		public bool isLoading;


		#region ILoadingBehavior implement

		/// <summary>
		/// 是否fliedIn
		/// </summary>
		/// <returns><c>true</c>, if flyed in was ised, <c>false</c> otherwise.</returns>
		public bool IsFlyedIn()
		{
			return _flyedIn;
		}
		/// <summary>
		/// 是否 flyed out
		/// </summary>
		/// <returns><c>true</c>, if flyed out was ised, <c>false</c> otherwise.</returns>
		public bool IsFlyedOut()
		{
			return _flyedOut;
		}
		/// <summary>
		/// 是否正在飞
		/// </summary>
		/// <returns><c>true</c>, if fly was waited, <c>false</c> otherwise.</returns>
		public bool WaitFly()
		{
			return _waitFly;
		}

		/// <summary>
		/// 执行完成
		/// </summary>
		/// <returns><c>true</c>, if done was runed, <c>false</c> otherwise.</returns>
		public bool RunDone()
		{
			return true;
		}

		/// <summary>
		/// 更新加载进度条
		/// </summary>
		/// <param name="progress">Progress.</param>
		public void UpdateProgressBar(float progress)
		{
			// The model is shown only when no fly tween is running.
			if(! _waitFly && !model.activeInHierarchy)
				model.SetActive(true);
			_progress = progress;
			isAdding = true;
		}

		/// <summary>
		/// 显示导弹
		/// </summary>
		public void DoFlyIn()
		{
			if(!IsActive)
				SetActive(true);
			playTween.Play(true);
			// 正在飞
			_waitFly = true;
			// 没有飞进来
			_flyedIn = false;
			// 加载中
			isLoading = true;

			// Each fly handler is added with the run-once flag, so it fires only when the tween it
			// was added for finishes.
			EventDelegate.Add(playTween.onFinished, () => {
				// 有飞进来
				_flyedIn = true;

				// 没有飞
				_waitFly = false;

			model.SetActive(true);

				if(progressBar != null)
				{
					progressBar.gameObject.SetActive(true);
				}

			}, true);
		}

		/// <summary>
		/// 导弹显示出去
		/// </summary>
		public void DoFlyOut()
		{
			if(progressBar != null)
			{
				progressBar.gameObject.SetActive(false);
			}
			model.SetActive(false);



			// The tween is toggle-driven, so the same forward play reverses whichever direction
			// last ran; fly-in and fly-out rely on alternating.
			playTween.Play(true);
			// 正在飞
			_waitFly = true;
			// 没有飞出去
			_flyedOut = false;

			EventDelegate.Add(playTween.onFinished, () => {
				// 有飞出去
				_flyedOut = true;
				// 没有飞
				_waitFly = false;

				// Deactivating calls Init again on the next enable, resetting flags and progress
				// for the next load.
				SetActive(false);
				isLoading = false;
			}, true);
		}

		#endregion // ILoadingBehaviour implement

		#region Life Circle functions

		protected override void OnPanelAwake()
		{
			playTween = gameObject.GetAddComponent<UIPlayTween>();
			playTween.includeChildren = true;
			playTween.tweenGroup = 1;
			// Toggle makes each Play(true) alternate direction, which pairs DoFlyIn with DoFlyOut.
			playTween.playDirection = AnimationOrTween.Direction.Toggle;
		}
		protected override void OnPanelStart()
		{
			// Not Implement
		}
		protected override void OnPanelUpdate()
		{
			// 如果正在播放动画的时候不做任何事情
			if(_waitFly)
				return;
			
			// 如果到达极限，就不需要继续处理
			if(_factor >= _progress)
			{

				// isAdding goes false only once the display has caught up with the reported
				// progress.
				if(isAdding)
				{
					isAdding = false;
				}
				return;
			}
			
			// 更新进度
			_factor = Mathf.Clamp(_factor + 0.03f, 0f, 1f);
			// Linear path from 'from' to 'to'; at factor 0.5 the model sits halfway.
			model.transform.localPosition = from.localPosition * (1f - _factor) + to.localPosition * _factor;

			if(progressBar != null)
			{
				progressBar.value = _factor;
			}
		
		}

		protected override void OnPanelEnable()
		{
			Init();
		}
		protected override void OnPanelDisable()
		{
			// Not Implement
		}
		protected override void OnPanelDestroy()
		{
			// Not Implement
		}

		void Init()
		{
			model.transform.localPosition = from.localPosition;
			// Facing is set once at reset; the model then moves in a straight line toward 'to', so
			// it keeps pointing at it.
			model.transform.LookAt(to);
			
			_flyedOut = false;
			_flyedIn = false;
			_waitFly = false;

			_factor = 0f;
			_progress = 0f;
			model.SetActive(false);


			if(progressBar != null)
			{
				progressBar.value = 0f;
				progressBar.gameObject.SetActive(false);
			}
		}

		#endregion // life circle functions
	}
}
