using System;
using System.Linq;
using System.Net.Http;
using Game.Common;
using Game.Conf;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Scene;
using Game.Net.NetCmd;
using Game.Payment;
using Game.Play;
using UnityEngine;
using Xunit;
using Account = GameServer.Account;
using GameState = GameServer.GameState;
using Req = GameServer.Req;
using Session = GameServer.Session;

/// <summary>Buying coins: the shop, Google billing (unpaid unless a test sets the stand-in to pay), the month card, the limited pack,
/// the lucky-horse wheel and the web platform's top-up.</summary>
public class PaymentTests : IDisposable
{
    public void Dispose()
    {
        GoogleIAB.TestPays = false;
        GoogleIAB.TestPrices.Clear();
    }

    /// <summary>A guest that has a nickname, logged in again: the lobby opens the shop by itself after its other pop-ups.</summary>
    static Account LoginNamed(GameRun run)
    {
        Account acc = run.LoginAsGuest();
        acc.Player.Nickname = "Rider";
        run.Restart();
        run.WaitForLogin();
        run.Click("_frontendBtn");
        run.WaitForLobby();
        return acc;
    }

    /// <summary>Closes the lobby's other pop-ups (bulletin, sign-in...) as their close buttons do, until the shop's rows show.</summary>
    static void WaitForShop(GameRun run)
    {
        Assert.True(run.WaitFor(() =>
        {
            SceneBase open = UnityEngine.Object.FindObjectsOfType<SceneBase>().FirstOrDefault(x => x.SceneType == SceneType.Sub && x.SceneName != "payment");
            if (open != null) SceneManager.Instance.CurScene.Switch2SubScene(open.SceneName);
            return Row("coins_100k") != null;
        }, 15), run.Report());
    }

    static PayItemSample Row(string productId) =>
        UnityEngine.Object.FindObjectsOfType<PayItemSample>().FirstOrDefault(r => r.PayItem != null && r.PayItem.ProductID == productId);

    static string Price(string productId) => Row(productId)?.BtnPurchase.transform.GetChild(2).GetComponent<UILabel>().text;

    /// <summary>A touch on that row's buy button (the rows' buttons share one name, so the host's click by name can't choose).</summary>
    static void Buy(GameRun run, string productId)
    {
        Assert.True(run.WaitFor(() => Row(productId) != null), run.Report());
        Row(productId).BtnPurchase.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    static void WaitForMessage(GameRun run, string text)
    {
        Assert.True(run.WaitFor(() => GameRun.Label("_labelContent") == text, 10), run.Report());
        run.Click("_middleBtn");
    }

    static long Money => SingletonBase<Player>.Instance.PlayerInfo.money;

    [Fact]
    public void TheShopShowsTheServersItemsWithTheStorePrices()
    {
        GoogleIAB.TestPrices["coins_3m"] = "NT$650";
        using (var run = new GameRun())
        {
            LoginNamed(run);
            WaitForShop(run);
            // Four items for sale (the limited pack goes to the lobby's prompt); the store's price where it has one, else the server's less a cent.
            Assert.True(run.WaitFor(() => Price("coins_3m") == "NT$650"), run.Report());
            Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<PayItemSample>().Length);
            Assert.Equal("US$0.99", Price("coins_100k"));
            string shown = run.Show();
            Assert.Contains("panel_payment", shown.Split('\n')[1]);
            Assert.Contains("_btnPurchase/Label_Price: NT$650", shown);
            Assert.Contains("_title: 2,500,000", shown);
            Assert.Contains("_describe: 3,000,000", shown);
            Assert.Contains("_bonusLabel: 多送 20%", shown);
        }
    }

    [Fact]
    public void AnUnpaidPurchaseFailsAndAPaidOneIsSettledAndCredited()
    {
        using (var run = new GameRun())
        {
            Account acc = LoginNamed(run);
            WaitForShop(run);
            long before = acc.Player.Money;
            Buy(run, "coins_100k");
            WaitForMessage(run, string.Format(SysMsg.GetMsgText(SysMsgID.PaymentFail), "try again later."));
            Assert.Equal(before, acc.Player.Money);
            Assert.False(run.Server.Game.Trades.Values.Single().Settled);

            GoogleIAB.TestPays = true;
            Buy(run, "coins_550k");
            WaitForMessage(run, SysMsg.GetMsgText(SysMsgID.PaymentSuccess));
            Assert.Equal(before + 550000, acc.Player.Money);
            Assert.Equal(acc.Player.Money.ToString(), GameRun.Label("_moneyLabel"));
            // What was paid (US$5) makes VIP 1, and the shop's VIP bar shows it against what VIP 2 needs.
            Assert.True(run.WaitFor(() => GameRun.Label("_vipProgressBarLabel") == "5/10"), run.Report());
            Assert.Equal(1, acc.Player.VipLevel);
            Assert.Equal(1, run.Server.Game.Trades.Values.Count(t => t.Settled));
        }
    }

    [Fact]
    public void APurchaseLeftUnconsumedIsSettledBeforeTheNextOne()
    {
        GoogleIAB.TestPays = true;
        using (var run = new GameRun())
        {
            Account acc = LoginNamed(run);
            WaitForShop(run);
            long before = acc.Player.Money;
            // The store takes the money, but the game closes before the server's answer to the receipt (cmd 42).
            Action<Session, Req> finish = run.Server.Game.Handlers[NetSendCmd.CMD_MDP_FINISH];
            lock (run.Server.Game) run.Server.Game.Handlers.Remove(NetSendCmd.CMD_MDP_FINISH);
            Buy(run, "coins_100k");
            Assert.True(run.WaitFor(() => run.ServerLog.ToString().Contains("no handler for cmd 42")), run.Report());
            lock (run.Server.Game) run.Server.Game.Handlers[NetSendCmd.CMD_MDP_FINISH] = finish;
            run.Restart();
            run.WaitForLogin();
            run.Click("_frontendBtn");
            run.WaitForLobby();
            WaitForShop(run);

            // Buying another item first settles the one the store still holds, with its trade number.
            Buy(run, "coins_3m");
            WaitForMessage(run, SysMsg.GetMsgText(SysMsgID.PaymentSuccess));
            Assert.Equal(before + 100000, acc.Player.Money);
            Assert.Equal("coins_100k", run.Server.Game.Trades.Values.Single(t => t.Settled).Item.ProductId);
            Assert.Single(run.Server.Game.Trades);
        }
    }

    [Fact]
    public void TheMonthCardIsBoughtFromTheLobbyAndTodaysCoinsClaimedInTheShop()
    {
        GoogleIAB.TestPays = true;
        using (var run = new GameRun())
        {
            Account acc = LoginNamed(run);
            WaitForShop(run);
            run.Click("_btnClose");
            run.Click("_btnMonthCard");
            Assert.True(run.WaitFor(() => GameRun.Label("_labelPaymentNeedMoney") == "US$4.99"), run.Report());
            run.Click("_btnBuyMonthCard");
            WaitForMessage(run, SysMsg.GetMsgText(SysMsgID.PaymentSuccess));
            Assert.Equal(GameState.MONTH_CARD_DAYS, acc.Player.MonthDaysLeft);
            Assert.Equal((uint)GameState.MONTH_CARD_DAYS, SingletonBase<Player>.Instance.PlayerPayment.MonthData.dayLeft);

            // In the shop the card's row is now today's claim.
            long before = acc.Player.Money;
            run.Click("_btnPayment");
            Assert.True(run.WaitFor(() => Row("month_card")?.PayItem.isFirstPay == true), run.Report());
            Buy(run, "month_card");
            WaitForMessage(run, string.Format(SysMsg.GetMsgText(SysMsgID.GetMonthCakeMsg), GameState.MONTH_CARD_DAYS));
            Assert.True(run.WaitFor(() => Money == before + 30000), run.Report());
            Assert.Equal(GameState.MONTH_CARD_DAYS - 1, acc.Player.MonthDaysLeft);
            Assert.True(SingletonBase<Player>.Instance.PlayerPayment.MonthData.isGetToday);
        }
    }

    [Fact]
    public void TheLimitedPackIsBoughtFromTheLobbysPrompt()
    {
        GoogleIAB.TestPays = true;
        using (var run = new GameRun())
        {
            Account acc = LoginNamed(run);
            WaitForShop(run);
            run.Click("_btnClose");
            Assert.True(run.WaitFor(() => GameRun.Label("_labelLastQuantity") == string.Format(SysMsg.GetMsgTextByIndex(358), 3)), run.Report());
            run.Click("_btnLastQuantity");
            Assert.True(run.WaitFor(() => GameRun.Label("_labelPaymentNeedMoney") == "[b]US$2.99[/b]"), run.Report());
            Assert.Equal("500000", GameRun.Label("_labelAddMoney"));
            // The server's hour since its start, less the log-in's seconds.
            Assert.InRange(TimeSpan.Parse(GameRun.Label("_labelLastTime")).TotalSeconds, 3480, 3600);
            long before = acc.Player.Money;
            run.Click("_btnBuyNow");
            WaitForMessage(run, SysMsg.GetMsgText(SysMsgID.PaymentSuccess));
            Assert.Equal(before + 1500000, acc.Player.Money);
            Assert.Equal(1, acc.Player.Bought[20]);
        }
    }

    [Fact]
    public void TheLuckyHorseWheelSpinsAndPaysItsRateOfWhatWasBought()
    {
        GoogleIAB.TestPays = true;
        using (var run = new GameRun())
        {
            Account acc = LoginNamed(run);
            WaitForShop(run);
            run.Server.Game.OfferLuckyWheel(acc, 600);
            Assert.True(run.WaitFor(() => SingletonBase<Player>.Instance.PlayerPayment.PLHState == 1), run.Report());
            // Closing the shop while the wheel is offered opens the wheel.
            run.Click("_btnClose");
            Assert.True(run.WaitFor(() => EngineHost.FindActiveByName("panel_payment_lucky_horse") != null), run.Report());
            run.Click("_tableBtn");
            Assert.True(run.WaitFor(() => acc.Player.WheelRate > 0 && EngineHost.FindActiveByName("_arrowObj").GetComponent<TweenRotation>().enabled), run.Report());
            int rate = acc.Player.WheelRate;
            Assert.Contains(rate, Game.Play.Payment.PlayerPaymentDefine.REWARD_RATE);
            // The spin ends on the drawn rate; the button now goes to the shop.
            Assert.True(run.WaitFor(() => !EngineHost.FindActiveByName("_arrowObj").GetComponent<TweenRotation>().enabled), run.Report());
            run.Click("_tableBtn");
            Buy(run, "coins_550k");
            WaitForMessage(run, SysMsg.GetMsgText(SysMsgID.PaymentSuccess));

            run.Click("_btnClose");
            Assert.True(run.WaitFor(() => GameRun.Label("Lable_Msg_PaymentAndReward") == string.Format("{0}萬加乘{1}%倍率", 55, rate)), run.Report());
            long before = acc.Player.Money;
            run.Click("_tableBtn");
            long award = 550000 / 100 * rate;
            Assert.True(run.WaitFor(() => GameRun.Label("Lable_RewardTotalMoney") == award.ToString()), run.Report());
            Assert.Equal(before + award, acc.Player.Money);
            Assert.Equal(0, acc.Player.WheelState);
        }
    }

    [Fact]
    public void AMyCardBuildsShopOpensThePlatformsSignedPageWithATokenFromItsApi()
    {
        using (var run = new GameRun())
        {
            Account acc = LoginNamed(run);
            SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkMode = APK_MODE.MyCard;
            UniWebView.loadedUrls.Clear();
            // The shop links at most once in LinkInterval seconds, counted from the game's start.
            run.WaitFor(() => Time.time > SingletonBase<ConfigManager>.Instance.GetConfig<ConfigPlatform>().LinkInterval, 10);
            run.Click("_btnPayment");
            Assert.True(run.WaitFor(() => UniWebView.loadedUrls.Count > 0, 10), run.Report());
            string page = UniWebView.loadedUrls.Single();
            Assert.StartsWith(SingletonBase<ConfigManager>.Instance.GetConfig<ConfigPlatform>().PlatformLoginUrl + "?gameid=1&token=", page);
            // The page is the platform's: the server stand-in knows the token and the check key.
            using (var http = new HttpClient())
                Assert.Equal("top-up for game account " + acc.AccountNo, http.GetStringAsync(page).Result);
        }
    }
}
