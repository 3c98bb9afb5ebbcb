/*
 * End-of-battle reward dialog. OpenDialog fits the background to the notch, shows the reward and
 * slides the content area into place with DOTween, showing the claim button only when the slide
 * ends. Claiming pays the reward, returns to the main UI, notifies the battle system and moves the
 * content back off screen for the next opening.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
/// <summary>
/// 结算界面
/// </summary>
public partial class ResultDialog : MonoEnhanced
{

    [SerializeField]
    RectTransform mRect;        //各种UI需要操作的区域

    [SerializeField]
    EButton DoubleButton;       //翻倍按钮

    [SerializeField]
    EButton ObtainButton;       //领取按钮

    [SerializeField]
    Text RewardText;            //奖励文本

    ResultData mData;           //结算数据

    RectTransform bgRect;       //修正面板范围

    public override void Init()
    {
        base.Init();
        DoubleButton.SetClickEvent(OnClickDouble);
        ObtainButton.SetClickEvent(OnClickObtain);
        bgRect = this.GetComponent<RectTransform>();
        Disable();
    }

    /// <summary>
    /// 打开结算界面
    /// </summary>
    /// <param name="data">包含胜负信息与奖励计算</param>
    public void OpenDialog(ResultData data)
    {
        Enable();
        // Time is frozen and set back to 1 within this same call, so once it returns the game runs
        // at normal speed whatever speed was stored.
        Time.timeScale = 0f;

        //修正面板范围
        float notchSize = PlayerPrefs.GetFloat("NOTCH_VALUE", 0);       //获取刘海屏矫正值

        Vector2 offsetMin = Vector2.one;
        offsetMin.x = -(notchSize * 75f);
        bgRect.offsetMin = offsetMin;

        mData = data;
        RewardText.text = "+" + mData.Reward;
        // The claim button stays hidden until this 0.5 s slide completes, so the reward cannot be
        // claimed during the animation.
        mRect.DOAnchorPos(new Vector2(0, 89f), 0.5f, false).OnComplete(OnTweenEnd);
        ObtainButton.Hide();
        Time.timeScale = 1f;
    }

    /// <summary>
    /// 面板滑入后显示领取按钮
    /// </summary>
    void OnTweenEnd()
    {
        ObtainButton.Show();
    }

    /// <summary>
    /// 翻倍奖励
    /// </summary>
    void OnClickDouble()
    {
    }

    /// <summary>
    /// 点击领取
    /// </summary>
    void OnClickObtain()
    {
        Disable();       //1. 关闭窗口
        GamingManager.Instance.AddGold(mData.Reward);       //发放奖励后关闭所有界面  
        UIManager.Instance.ShowUI(0);
        BattleSystem.Instance.OnConfirmResult();       //通知战斗系统触发胜负关卡事件
        AudioManager.Instance.PlayerBGM((int)MusicType.MAIN);
        // Resets the start position so the next OpenDialog slides in from (0, 1000) again.
        mRect.anchoredPosition = new Vector2(0, 1000);       //还原位置
    }


    /// <summary>
    /// 奖励翻倍处理回调函数
    /// </summary>
    void DoubleRewardCallback()
    {
    }
}
