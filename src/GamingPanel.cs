/*
 * Drives the in-battle HUD. It keeps the stored game speed and its icons in step, shows the level
 * and unit counts as rich-text strings, opens the pause panel, and hands the battle outcome to the
 * victory or defeat dialog. Init must run first, since it wires the buttons, initialises the three
 * dialogs and caches the RectTransform that OnFixNotch writes to. The speed lives in PlayerPrefs
 * under TIME_SCALE, so OnEnable, the speed button and the pause panel's resume all read the same
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// 战斗界面
/// </summary>
public class GamingPanel : MonoEnhanced
{
    [SerializeField] EButton SpeedSwitchButton;
    [SerializeField] EButton PauseButton;
    [SerializeField] Image[] SpeedMark;

    [SerializeField] Text LevelInfo;
    [SerializeField] Text EnemyInfo;
    [SerializeField] Text SelfInfo;
    [SerializeField] Text BuildingInfo;

    [SerializeField] ResultDialog VictoryDialog;
    [SerializeField] ResultDialog DefeatedDialog;
    [SerializeField] PausePanel PauseDialog;

    /// <summary>
    /// Created once in Init and reused by every ShowResult call, so the dialogs receive this same
    /// object each time.
    /// </summary>
    ResultData mRsultData;
    RectTransform mRect;

    public override void Init()
    {
        base.Init();
        SpeedSwitchButton.SetClickEvent(OnClickSpeedSwitch);
        PauseButton.SetClickEvent(OnClickPause);
        VictoryDialog.Init();
        DefeatedDialog.Init();
        PauseDialog.Init();    

        mRsultData = new ResultData();
        mRect = this.GetComponent<RectTransform>();
    }

    public void OnFixNotch()
    {
        float notchSize = PlayerPrefs.GetFloat("NOTCH_VALUE", 0);       //获取刘海屏矫正值

        Vector2 offsetMin = Vector2.one;
        // Only the left edge moves, by 75 units per unit of notch value; a stored 0.4 gives
        // offsetMin.x = 30, and y keeps the 1 from Vector2.one.
        offsetMin.x = notchSize * 75f;
        mRect.offsetMin = offsetMin;
    }

    void OnEnable()
    {
        // Reapplies the stored speed whenever the HUD is shown, so a speed chosen in an earlier
        // battle carries over; 1 is used if nothing was stored.
        int scale = PlayerPrefs.GetInt("TIME_SCALE", 1);

        Time.timeScale = scale;
        switch (scale)         //修正速度图标
        {
            // Stored values other than 2 and 4 fall through to here and show the first mark.
            case 1: 
            default:
                UIBasicExtend.Show(SpeedMark[0]);
                UIBasicExtend.Hide(SpeedMark[1]);
                UIBasicExtend.Hide(SpeedMark[2]);
                break;
            case 2:
                UIBasicExtend.Show(SpeedMark[1]);
                UIBasicExtend.Hide(SpeedMark[0]);
                UIBasicExtend.Hide(SpeedMark[2]);
                break;
            case 4:
                UIBasicExtend.Show(SpeedMark[2]);
                UIBasicExtend.Hide(SpeedMark[1]);
                UIBasicExtend.Hide(SpeedMark[0]);
                break;

        }

        //修正关卡数
        LevelInfo.text = "第 <color=#FF25F1>" + ConstData.NumToLevel(GamingManager.Instance.GameLevel) + "</color> 关";
    }

    /// <summary>
    /// 点击时间速度切换
    /// </summary>
    void OnClickSpeedSwitch()
    {
        int scale = PlayerPrefs.GetInt("TIME_SCALE", 1);

        // Cycles 1 → 2 → 4 → 1; any other stored value is written back unchanged.
        if (scale == 1)
            scale ++;
        else if (scale == 2)
            scale += 2;
        else if (scale == 4)
            scale = 1;

        Time.timeScale = scale;
        // Saved so that OnEnable and the pause panel's resume restore this same speed.
        PlayerPrefs.SetInt("TIME_SCALE", scale);
        switch (scale)         //修正速度图标
        {
            case 1: 
            default:
                UIBasicExtend.Show(SpeedMark[0]);
                UIBasicExtend.Hide(SpeedMark[1]);
                UIBasicExtend.Hide(SpeedMark[2]);
                break;
            case 2:
                UIBasicExtend.Show(SpeedMark[1]);
                UIBasicExtend.Hide(SpeedMark[0]);
                UIBasicExtend.Hide(SpeedMark[2]);
                break;
            case 4:
                UIBasicExtend.Show(SpeedMark[2]);
                UIBasicExtend.Hide(SpeedMark[1]);
                UIBasicExtend.Hide(SpeedMark[0]);
                break;
        }
    }

    /// <summary>
    /// 点击暂停
    /// </summary>
    void OnClickPause()
    {
        PauseDialog.Enable();
    }

    /// <summary>
    /// 更新我方单位数量
    /// </summary>
    /// <param name="unitCount"></param>
    public void UpgradeSelfInfo(int unitCount)
    {
        SelfInfo.text = "我方单位:<color=#20FF20>" + unitCount + "</color>";
    }

    /// <summary>
    /// 更新敌方单位数量
    /// </summary>
    /// <param name="unitCount"></param>
    public void UpgradeEnemyInfo(int unitCount, int maxCount)
    {
        EnemyInfo.text = "敌方单位:<color=red>" + unitCount + "/" + maxCount + "</color>";
    }

    /// <summary>
    /// 更新我方防御数量
    /// </summary>
    /// <param name="buildingCount"></param>
    public void UpgradeBuildingInfo(int buildingCount)
    {
        BuildingInfo.text = "我方建筑:<color=#40A0EE>" + buildingCount + "</color>";
    }

    /// <summary>
    /// 展示战斗结果
    /// </summary>
    /// <param name="isVictory"></param>
    public void ShowResult(bool isVictory, int reward)
    {
        // The shared object is filled before the dialog opens, so the dialog shows this battle's
        // reward when it sets its text.
        mRsultData.Reward = reward;
        mRsultData.IsVictory = isVictory;
        if (isVictory)
        {
            VictoryDialog.OpenDialog(mRsultData);
        }
        else
        {
            DefeatedDialog.OpenDialog(mRsultData);
        }
    }
}
