/*
 * Shows one system message dialog at a time. ShowMsg fills the content, an optional message string
 * and up to three buttons from a QueryData, and queues any request that arrives while one is
 * shown. Each way of closing (a button click, the delay timer or CloseSysMsg) adds a one-shot
 * handler to the tween's onFinished and plays the tween backward. That handler runs the matching
 * callback and ClosePanel, which clears the state, hides the panel and shows the next queued
 * message. Hiding also fires onFinished once and then clears it.
 */
using System;
using System.Collections.Generic;
using Game.Common;
using Game.Core.Extension;
using Game.Core.Gui.Panel;
using UnityEngine;
using Game.Gui.Component;

namespace Game.Gui.Panel
{
	/// <summary>
	/// Class, who is in charge of SysMsg panel of GUI
	/// </summary>
	public class PanelSysMsg : PanelBase
	{
		/// <summary>
		/// Define the callback function when the panel is hide and is done
		/// </summary>
		public delegate void onFinish();

		#pragma warning disable 0649

		[SerializeField]
		UILabelString _labelContent = null;
		[SerializeField]
		UILabelString _labelLeftBtn = null;
		[SerializeField]
		UILabelString _labelMiddleBtn = null;
		[SerializeField]
		UILabelString _labelRightBtn = null;
		[SerializeField]
		UIButton _leftBtn = null;
		[SerializeField]
		UIButton _middleBtn = null;
		[SerializeField]
		UIButton _rightBtn = null;
		[SerializeField]
		UIButton _closeBtn = null;
		[SerializeField]
		UILabel _labelMsg = null;

		[SerializeField]
		UIPlayTween _playTween = null;
		#pragma warning restore 0649

		/// <summary>
		/// The message now on screen; null means none is shown, so ShowMsg displays the next one at
		/// once instead of queuing it.
		/// </summary>
		QueryData _curQueryData;

		/// <summary>
		/// Waiting messages, shown first-in first-out by ClosePanel.
		/// </summary>
		Queue<QueryData> _queryQueue;

		/// <summary>
		/// Called once from OnPanelDisable and then cleared, so it must be set again for each hide.
		/// </summary>
		public onFinish onFinished;

		/// <summary>
		/// Check whether the panel is done
		/// </summary>
		/// <value><c>true</c> if this instance is done; otherwise, <c>false</c>.</value>
		public bool IsDone
		{
			get
			{
				// activeInHierarchy is also false when a parent is inactive, so a panel hidden
				// through its parent counts as done.
				return !gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// Shows the message.
		/// </summary>
		/// <param name="queryData">Query data.</param>
		public void ShowMsg(QueryData queryData)
		{
			// While a message is shown, a new one is queued and shown when the current one closes.
			if(IsActive && _curQueryData != null)
			{
				_queryQueue.Enqueue(queryData);
				return;
			}

			_curQueryData = queryData;

			// EnteringNum picks which tween group plays.
			_playTween.tweenGroup = (int)_curQueryData.EnteringNum;

			// Activating the panel triggers OnPanelEnable, which plays the entering tween forward.
			if(!IsActive)
				SetActive(true);
			// The content is replaced only for a positive ContentID; ResetPanel cleared the
			// previous text on close.
			if (null != _labelContent && _curQueryData.ContentID > 0)
			{
				_labelContent.SetNewIdAndChangeText(_curQueryData.ContentID, _curQueryData.ContentArgs);
			}

			// All buttons are hidden first, and each is shown again only if its string ID is
			// nonzero.
			_leftBtn.gameObject.SetActive(false);
			_rightBtn.gameObject.SetActive(false);
			_middleBtn.gameObject.SetActive(false);
			// A non-empty msgString also shows the middle button, even when MiddleBtnStrID is 0.
			if (queryData.msgString != string.Empty)
			{
				_middleBtn.gameObject.SetActive(true);
				_labelMsg.text = queryData.msgString;
			}
			else
			{
				_labelMsg.text = string.Empty;
			}

			if (_curQueryData.MiddleBtnStrID != 0)
			{
				_middleBtn.gameObject.SetActive(true);
				_labelMiddleBtn.SetNewIdAndChangeText(_curQueryData.MiddleBtnStrID);
			}

			if (_curQueryData.LeftBtnStrID != 0)
			{
				_leftBtn.gameObject.SetActive(true);
				_labelLeftBtn.SetNewIdAndChangeText(_curQueryData.LeftBtnStrID);
			}

			if (_curQueryData.RightBtnStrID != 0)
			{
				_rightBtn.gameObject.SetActive(true);
				_labelRightBtn.SetNewIdAndChangeText(_curQueryData.RightBtnStrID);
			}

			// A nonzero DelayTime closes the dialog automatically after that many seconds;
			// ClosePanel cancels the timer.
			if(_curQueryData != null && _curQueryData.DelayTime != 0)
			{
				Invoke("DelayToDoAction", _curQueryData.DelayTime);
			}
		}

		/// <summary>
		/// Closes the message.
		/// </summary>
		public void CloseSysMsg()
		{
			if(IsActive == false)
				return;
			// 加个回调, 动画结束时调用但实际的关闭函数
			EventDelegate.Add(_playTween.onFinished, () =>{
				// Keeps the data before ClosePanel nulls _curQueryData, so CloseCb can still be
				// reached.
				QueryData closingData = _curQueryData;
				ClosePanel();

				if(closingData != null && closingData.CloseCb != null)
					closingData.CloseCb();
			}, true);

			// Plays the exit animation backward; passing true makes each added handler remove
			// itself after it fires once.
			_playTween.Play(false);
		}



		#region game life circle functions

		protected override void OnPanelAwake()
		{
			UIEventListener.Get(_leftBtn.gameObject).onClick = ClickButton;
			UIEventListener.Get(_middleBtn.gameObject).onClick = ClickButton;
			UIEventListener.Get(_rightBtn.gameObject).onClick = ClickButton;
			UIEventListener.Get(_closeBtn.gameObject).onClick = ClickButton;


			_queryQueue = new Queue<QueryData>();

			// Adds the tween component if it is missing and replaces the serialized reference.
			_playTween = gameObject.GetAddComponent<UIPlayTween>();
			_playTween.playDirection = AnimationOrTween.Direction.Forward;
			_playTween.resetOnPlay = true;
			_playTween.trigger = AnimationOrTween.Trigger.OnActivate;
		}

		protected override void OnPanelStart()
		{
		}

		protected override void OnPanelUpdate()
		{
		}

		/// <summary>
		/// 一旦激活，触发动画
		/// </summary>
		protected override void OnPanelEnable()
		{
			_playTween.Play(true);			
		}

		/// <summary>
		/// 当不激活的时候，触发结束回调
		/// </summary>
		protected override void OnPanelDisable()
		{
			if (onFinished != null)
			{
				onFinished();
				onFinished = null;
			}
		}

		protected override void OnPanelDestroy()
		{
		}

		#endregion

		#region some functions while clicking the button

		void DelayToDoAction()
		{
			// DelayCb runs before ClosePanel, which would otherwise have nulled _curQueryData.
			EventDelegate.Add(_playTween.onFinished, () =>{
				if(_curQueryData != null && _curQueryData.DelayCb != null)
					_curQueryData.DelayCb();
				ClosePanel();
			}, true);
			
			_playTween.Play(false);
		}

		void ClickButton(GameObject go)
		{

			Action cb;

			if(go == _leftBtn.gameObject)
			{
				cb = _curQueryData == null ? null : _curQueryData.LeftBtnCb;
			}
			else if(go == _middleBtn.gameObject)
			{
				cb = _curQueryData == null ? null : _curQueryData.MiddleBtnCb;
			}
			else if(go == _rightBtn.gameObject)
			{
				cb = _curQueryData == null ? null : _curQueryData.RightBtnCb;
			}
			else
			{
				return;
			}


			// The callback chosen at click time runs before ClosePanel clears the current data.
			EventDelegate.Add(_playTween.onFinished, () =>{
				if(cb != null)
					cb();
				ClosePanel();
			}, true);
			
			_playTween.Play(false);
		}

		void ClosePanel()
		{
			// Clearing this before ShowMsg makes a dequeued message display instead of going back
			// into the queue.
			_curQueryData = null;
			ResetPanel();
			// Stops a pending auto-close from closing the next message.
			CancelInvoke("DelayToDoAction");
			// Deactivating fires OnPanelDisable and with it onFinished.
			SetActive(false);

			if(_queryQueue.Count > 0)
			{
				// Showing the next queued message activates the panel again.
				ShowMsg(_queryQueue.Dequeue());
			}
		}

		void ResetPanel()
		{
			_labelContent.ClearText();
			_labelLeftBtn.ClearText();
			_labelMiddleBtn.ClearText();
			_labelRightBtn.ClearText();
		}

		#endregion
	}
}
