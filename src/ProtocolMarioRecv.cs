/*
 * Ids for slot-game messages received from the server, numbered consecutively from 0 to 27. Ids 1
 * to 15 cover the player's own seat, spins, gamble and winnings. Ids 16 to 26 carry OTHER_PLAYER
 * or OTHER_PLAYE names, apart from the big-win cut-in notice at 26. Id 27 is a bet purchase
 * result.
 */
using UnityEngine;

public class ProtocolMarioRecv   {

	public const int GAMEPRT_MARIO_NONE			= 0;	// 異常値のみ設定
	public const int GAMEPRT_MARIO_INFO_INIT		= 1;	// ゲーム初期情報の開示
	public const int GAMEPRT_MARIO_INFO_JP			= 2;	// JP情報の開示
	public const int GAMEPRT_MARIO_STATE_WAIT		= 3;	// ゲームの状態
	public const int GAMEPRT_MARIO_SIT_DOWN		= 4;	// 着席
	public const int GAMEPRT_MARIO_STAND_UP		= 5;	// 離席
	public const int GAMEPRT_MARIO_SPIN			= 6;	// スピンの開始
	public const int GAMEPRT_MARIO_SPIN_NOTHING		= 7;	// スピン結果：はずれ
	public const int GAMEPRT_MARIO_SPIN_SCATTER	= 8;	// スピン結果：スキャッター
	public const int GAMEPRT_MARIO_SPIN_TRAIN		= 9;	// スピン結果：トレイン
	public const int GAMEPRT_MARIO_SPIN_JP			= 10;	// スピン結果：ジャックポット
	public const int GAMEPRT_MARIO_SPIN_END		= 11;	// スピン終了（演出終了）
	public const int GAMEPRT_MARIO_GAMBLE_OPEN		= 12;	// ギャンブル解放
	public const int GAMEPRT_MARIO_GAMBLE_RESULT	= 13;	// ギャンブル結果発表
	public const int GAMEPRT_MARIO_GAMBLE_END		= 14;	// ギャンブル終了（演出終了）
    public const int GAMEPRT_MARIO_GET_MONEY		= 15;

	/// <summary>
	/// Sit down, stand up and the five spin ids mirror the player's own ids plus 12: 4→16, 5→17,
	/// 6→18 through 10→22. Money moves by 10, from 15 to 25.
	/// </summary>
	public const int GAMEPRT_MARIO_OTHER_PLAYER_SIT_DOWN			= 16;	// 他プレーヤーの着席開始
	public const int GAMEPRT_MARIO_OTHER_PLAYER_STAND_UP			= 17;	// 他プレーヤーの離席開始
	public const int GAMEPRT_MARIO_OTHER_PLAYE_SPIN				= 18;	// 他プレーヤースピン開始
	public const int GAMEPRT_MARIO_OTHER_PLAYE_SPIN_NOTHING		= 19;	// 他プレーヤースピン終了
	public const int GAMEPRT_MARIO_OTHER_PLAYE_SPIN_SCATTER		= 20;	// 他プレーヤースキャッター発生開始
	public const int GAMEPRT_MARIO_OTHER_PLAYE_SPIN_TRAIN			= 21;	// 他プレーヤートレイン発生開始
	public const int GAMEPRT_MARIO_OTHER_PLAYE_SPIN_JP				= 22;	// 他プレーヤージャックポット発生開始
	public const int GAMEPRT_MARIO_OTHER_PLAYE_GAMBLE_START		= 23;	// 他プレーヤーギャンブル開始
	public const int GAMEPRT_MARIO_OTHER_PLAYE_GAMBLE_END			= 24;	// 他プレーヤーギャンブル終了
	public const int GAMEPRT_MARIO_OTHER_PLAYE_GET_MONEY			= 25;	// 他プレーヤーの獲得
	public const int GAMEPRT_MARIO_OTHER_PLAYE_BIG_WIN_END			= 26;	// ビッグウインカットイン終了通知

	/// <summary>
	/// This id follows the other-player block and has no counterpart among the player's own ids.
	/// </summary>
	public const int GAMEPRT_MARIO_BUY_BET_RESULT			= 27;

}
