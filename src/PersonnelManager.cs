/*
 * Three delegate types: one taking a TcpNet.FlashResponseBase, one taking two ints, one taking an
 * object, an int size and bytes.
 */
using UnityEngine;


public delegate void ResponseFun(TcpNet.FlashResponseBase prt);

public delegate void OnReqFunc(int valueA, int valueB);

public delegate void MyCallBack(object structObj,int nStructSize,byte[] bytesAddData);
