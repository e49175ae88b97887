/*
 * Ids for gift messages received from the server, running from 0, used for an error state, to 6.
 * MAX_GIFTPRT_NUM, 7, is one past the highest id.
 */
using UnityEngine;

public class ProtocolGiftRecv
{
    //GiftCommandと一致させる！！
    public const int GIFTPRT_NONE = 0;				//.異常時用

    public const int GIFTPRT_QUERY_GIFT		= 1;    //リクエスト
    public const int GIFTPRT_HANDLE_GIFT      = 2;

    public const int GIFTPRT_ACCEPT_GIFT_INFO = 3;    //結果
    public const int GIFTPRT_GIFT_SEND        = 4;    //gift を相手にゼロから送った結果
    public const int GIFTPRT_DAILY_SEND       = 5;    //GiftVolumeのカウントが上がったシグナル（普及の景品？）
    public const int GIFTPRT_DAILY_ASK        = 6;  

    public const int MAX_GIFTPRT_NUM = 7;
}
