using UnityEngine;

namespace Game.Gui.Panel.Interface
{
  /// <summary>
  /// 讀取畫面行為
  /// </summary>
  public interface ILoadingBehavior
  {
    /// <summary>
    /// 更新進度條
    /// </summary>
    /// <param name="progress"></param>
    void UpdateProgressBar(float progress);

    /// <summary>
    /// 飛入時，保留RunTime，預留其他物件
    /// </summary>
    void DoFlyIn();

    /// <summary>
    /// 飛出時，存在，預留其他物件
    /// </summary>
    void DoFlyOut();

    /// <summary>
    /// 等待中條件
    /// </summary>
    bool WaitFly();

    /// <summary>
    /// 完全進入
    /// </summary>
    bool IsFlyedIn();

    /// <summary>
    /// 完全出去
    /// </summary>
    bool IsFlyedOut();

    /// <summary>
    /// Flyging = false 與 fadeOutCounter 歸零為true
    /// </summary>
    bool RunDone();
  }
}
