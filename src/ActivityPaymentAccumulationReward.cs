using UnityEngine;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Scene;
using Game.Play;
using Game.Design;
using Game.Design.Msg;
using Game.Design.Table;
using Game.Build;
using Game.Common;

using UnityTCP;
/// <summary>
/// 累積儲值活動
/// </summary>
public class ActivityPaymentAccumulationReward : Game.Activity.ActivityRewardBase {  }
