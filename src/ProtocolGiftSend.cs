/*
 * Gift command ids sent to the server; MAX_GIFTCMD_NUM, 4, is one past the last.
 */
using UnityEngine;

public class ProtocolGiftSend
{
    public const int GIFTCMD_NONE = 0;				//.初期状態

    public const int GIFTCMD_QUERY_GIFT = 1;
    public const int GIFTCMD_HANDLE_GIFT = 2;
    public const int GIFTCMD_GIFT_SEND = 3;
    public const int MAX_GIFTCMD_NUM = 4;

}
