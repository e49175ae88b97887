/*
 * Routes incoming network messages to handlers registered by message type. One configurable type
 * carries sub-typed requests, which go to a second table. Subclasses register handlers in OnInit
 * and override the connection hooks; both tables refuse duplicate registration, and unknown types
 * are logged as errors.
 */
using Game.Core.TcpNet;
using TcpNet;
using UnityEngine;
using System.Collections.Generic;

namespace Game.Core.Net
{
	public class NetReceiverBase
	{
		private const int _UNDEFINE_REQU_TYPE = -1;

		//需要提示断线重连
		protected bool _isShowReConnectMessage;

		private Dictionary<int, ResponseFun> _responseFunc;
		private Dictionary<int, OnReqFunc> _requireFunc;
		/// <summary>
		/// Message type whose payload starts with a sub-type word; it stays -1 until SetReqType is
		/// called.
		/// </summary>
		private int _requireType = -1;

		public NetReceiverBase()
		{
			_responseFunc = new Dictionary<int, ResponseFun>();
			_requireFunc = new Dictionary<int, OnReqFunc>();
			// OnInit runs from the base constructor, before any derived constructor body, so
			// overrides cannot rely on fields that body sets.
			OnInit();
		}

		protected virtual void OnInit()
		{

		}

		/// <summary>
		/// 服务端链接成功
		/// </summary>
		public virtual void OnSvrConnectSuccess()
		{

		}

		/// <summary>
		/// 服务端链接断开
		/// </summary>
		public virtual void OnSvrConnectClose(bool isClientDrive)
		{

		}

		/// <summary>
		/// 服务端链接错误
		/// </summary>
		public virtual void OnSvrConnectError(string errorMsg)
		{
		}

		//显示一个临时信息
		public virtual void ShowMessage(string sAddMessage)
		{
		}

		public void SetReqType(int reqType)
		{
			_requireType = reqType;
		}

		public void OnSvrNetEvent(uint recvType, FlashResponseBase prt)
		{
			var netType = (int)recvType;
			if(netType == _requireType)
			{
				// Reads a 16-bit sub-type, then reads two ints only when a handler exists for it;
				// for an unknown sub-type those ints are left unread.
				var reqType = (ushort)prt.readC_WORD();
				if(_requireFunc.ContainsKey(reqType))
				{
					int int4 = prt.readC_int();
					int int5 = prt.readC_int();
					_requireFunc[reqType](int4, int5);
					return;
				}
				else
				{
					var error = new NetAgentException(6, reqType);
					Debug.LogError(error.Message);
				}
				return;
			}
			if(_responseFunc.ContainsKey(netType))
				_responseFunc[netType](prt);
			else
			{
				var error = new NetAgentException(2, netType);
				Debug.LogError(error.Message);
			}
		}

		public void SetNetCbFun(int recvType,ResponseFun cbFun)
		{
			if(!_responseFunc.ContainsKey(recvType))
				_responseFunc.Add(recvType,cbFun);
			else
			{
				var error = new NetAgentException(3, recvType);
				Debug.LogError(error.Message);
			}
		}

		public void SetReqFunc(int reqType, OnReqFunc func)
		{
			if(!_requireFunc.ContainsKey(reqType))
				_requireFunc.Add(reqType, func);
			else
			{
				var error = new NetAgentException(5, reqType);
				Debug.LogError(error.Message);
			}
		}

		/// <summary>
		/// After this, dispatch or registration on this receiver throws, because both tables are
		/// gone.
		/// </summary>
		public void OnDestroy()
		{
			_responseFunc = null;
			_requireFunc = null;
		}
	}
}
