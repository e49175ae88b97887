using UnityEngine;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Scene;
using Game.Play;
using Game.Design;
using Game.Design.Table;
using Game.Common;

/// <summary>
/// 累積儲值活動
/// </summary>
public class ActivityPaymentAccumulationReward : Game.Activity.ActivityRewardBase {  }
