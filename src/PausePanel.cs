/*
 * Pause popup for a battle. Showing it freezes time with Time.timeScale = 0, resume restores the
 * speed stored under TIME_SCALE, and exit ends the battle by force at normal speed and returns to
 * the main UI.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
/// <summary>
/// 游戏中暂停界面
/// </summary>
public class PausePanel : MonoEnhanced
{
    [SerializeField]
    EButton ResumeButton;
    [SerializeField]
    EButton ExitFightButton;

    RectTransform mRect;

    public override void Init()
    {
        base.Init();
        ResumeButton.SetClickEvent(OnClickResume);
        ExitFightButton.SetClickEvent(OnClickExitFight);
        mRect = this.GetComponent<RectTransform>();
        Disable();
    }

    void OnEnable()
    {
        Time.timeScale = 0;
        //修正面板范围
        float notchSize = PlayerPrefs.GetFloat("NOTCH_VALUE", 0);       //获取刘海屏矫正值

        Vector2 offsetMin = Vector2.one;
        // The negative of the HUD's notch inset; a stored 0.4 gives offsetMin.x = -30.
        offsetMin.x = -(notchSize * 75f);
        mRect.offsetMin = offsetMin;
    }

    /// <summary>
    /// 点击回复继续
    /// </summary>
    void OnClickResume()
    {        
        Time.timeScale = PlayerPrefs.GetInt("TIME_SCALE", 1);
        Disable();
    }

    /// <summary>
    /// 点击强制结束
    /// </summary>
    void OnClickExitFight()
    {
        // Speed is set to 1 here, not to the stored value; the stored value is applied again when
        // the battle HUD is next enabled.
        Time.timeScale = 1;
        //直接退出战斗界面
        Disable();
        UIManager.Instance.ShowUI(0);
        BattleSystem.Instance.OnBattleForceEnd();
        AudioManager.Instance.PlayerBGM((int)MusicType.MAIN);
    }
}
