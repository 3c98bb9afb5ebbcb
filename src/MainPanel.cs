/*
 * Runs the home screen between battles. Three mutually exclusive modes (deploy, repair and sell)
 * lock the other buttons, and in repair or sell mode a tap on the world is ray-cast to pick a
 * soldier, building or fortress, price it and ask for confirmation. Update does the picking and
 * stores the target in mSoldier or mBuilding, the price in mSellPrice or mRepairPrice, and the
 * kind in uType. The confirm dialog then calls SellUnitCallback, RepairUnitCallback or
 * OnCancelOperation, which act on those fields. IsProcessing is set when the dialog opens and
 * cleared by each of those callbacks, and leaving repair or sell mode saves the game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// 玩家主界面
/// </summary>
public class MainPanel : MonoEnhanced
{
    [SerializeField] CameraController cController;   //相机控制

    //建造相关UI组件
    [SerializeField]
    EButton DeployButton;   //建造按钮
    [SerializeField]
    EButton RepairButton;   //维修按钮
    [SerializeField]
    EButton SellButton;   //出售按钮

    //侧边UI组件
    [SerializeField]
    EButton ShopButton;     //角色商店按钮    
    [SerializeField]
    EButton BeginGameButton;//开始按钮    
    [SerializeField]
    EButton SettingsButton;//设置按钮    
    [SerializeField]
    EButton AddGoldButton;//增加金钱按钮    
    [SerializeField]
    EButton AddPPButton;//增加体力按钮    
    [SerializeField]
    EButton GuidButton;//指引按钮    

    [SerializeField] ShopPanel ShopPanel;       //角色商店界面
    [SerializeField] DeployPanel DeployPanel;   //角色放置菜单
    [SerializeField] SettingsPanel SettingsPanel;   //设置界面
    [SerializeField] TipsPanel TipPanel;            //提示面板
    [SerializeField] ConfirmDialog ConfirmDialog;   //确认框
    [SerializeField] ExitPanel Exitpanel;           //退出面板    

    [SerializeField] Text MoneyText;    //金钱内容面板
    [SerializeField] Text PPText;       //体力内容面板
    [SerializeField] Text PopulationText;//人口数量内容面板
    [SerializeField] Text PPTimer;      //体力增长计时器    
    [SerializeField] Text LevelText;    //玩家当前关卡显示

    /// <summary>
    /// Each array holds two images: index 0 shows while its mode is on and index 1 while it is off.
    /// </summary>
    [SerializeField] Image[] DeployImgs;  //部署按钮切换图    
    [SerializeField] Image[] RepairImgs;  //修复按钮切换图    
    [SerializeField] Image[] SellImgs;  //删除按钮切换图    

    [SerializeField] GameObject GridParent;  //放置网格的父视图

    /// <summary>
    /// Sell and repair mode flags. OnClickSell and OnClickRepair each refuse to start while the
    /// other mode is on, so at most one of them is true.
    /// </summary>
    bool IsSelling = false;     //正在出售

    bool IsRepairing = false;     //正在维修
    /// <summary>
    /// True from the moment a confirm dialog is shown until one of its callbacks runs; while it is
    /// true, Update ignores all input, Escape included.
    /// </summary>
    bool IsProcessing = false;    //正在处理额外动作

    bool IsShopping = false;    //正在购买单位

    BuildingBase mBuilding;    //目标建筑物
    SoldierBase mSoldier;    //目标士兵

    /// <summary>
    /// Chooses which branch SellUnitCallback takes; it is set on each pick in Update.
    /// </summary>
    UnitType uType;           //单位类型    
    /// <summary>
    /// Computed in Update for buildings and fortresses and paid out by SellUnitCallback; soldiers
    /// are priced by GetSellPrice instead.
    /// </summary>
    int mSellPrice;        //出售价格    
    int mRepairPrice;        //维修价格
    RectTransform mRect;

    /// <summary>
    /// Marker spawned at the picked target while its confirm dialog is open; the callbacks destroy
    /// it.
    /// </summary>
    GameObject SelectionEffect;    //选中效果
    //初始化方法
    public override void Init()
    {
        base.Init();
        DeployButton.SetClickEvent(OnClickDeploy);
        RepairButton.SetClickEvent(OnClickRepair);
        SellButton.SetClickEvent(OnClickSell);

        ShopButton.SetClickEvent(OnClickShop);
        SettingsButton.SetClickEvent(OnClickSettings);
        AddGoldButton.SetClickEvent(OnClickAddMoney);
        AddPPButton.SetClickEvent(OnClickAddPP);
        BeginGameButton.SetClickEvent(OnClickBeginGame);
        // Opens through the TipsPanel singleton, not through the TipPanel field.
        GuidButton.SetClickEvent(TipsPanel.Instance.Enable);

        ShopPanel.Init();
        SettingsPanel.Init();
        DeployPanel.Init();
        IsSelling = IsRepairing = false;
        SetPPTimer(false);

        // Must be cached before OnFixNotch, which writes to it.
        mRect = this.GetComponent<RectTransform>();
        OnFixNotch();

        // Rewrites the level text 0.25 s after Init, on top of OnEnable, so the text shows
        // GameLevel as it stands at that point.
        StartCoroutineDelay(0.25f, ()=> {
            LevelText.text = "第 " + ConstData.NumToLevel(GamingManager.Instance.GameLevel) + " 关";
        });
    }

    void OnEnable()
    {
        // Refreshes the level text every time the panel is shown.
        LevelText.text = "第 " + ConstData.NumToLevel(GamingManager.Instance.GameLevel) + " 关";
    }

    public void OnFixNotch()
    {
        float notchSize = PlayerPrefs.GetFloat("NOTCH_VALUE", 0);       //获取刘海屏矫正值

        Vector2 offsetMin = Vector2.one;
        // Left inset of 75 units per unit of the stored notch value, and 0 when none is stored;
        // GamingPanel uses the same formula.
        offsetMin.x = notchSize * 75f;
        mRect.offsetMin = offsetMin;
    }

    //帧循环
    private void Update()
    {
        //进入正在处理流程
        if (IsProcessing)
            return;

        //开启出售或维修模式
        if (IsSelling || IsRepairing)
        {
            //点击射线检测
            if (Input.GetMouseButtonDown(0) && IsNotOnUI())
            {
                RaycastHit hit;
                // Only the first collider hit by the ray from the tap point counts; taps over UI
                // were already filtered out by IsNotOnUI.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    //检测瞄准目标类型
                    if (hit.collider.CompareTag("Building") || hit.collider.CompareTag("Soldier")
                        || hit.collider.CompareTag("Fortress"))
                    {
                        //播放音效
                        AudioManager.Instance.PlaySoundAtPoint((int)SoundType.DIALOG_UI, Camera.main.transform.position);

                        //点中了相关目标
                        switch (hit.collider.tag)
                        {
                            case "Soldier"://瞄准了士兵
                                uType = UnitType.Soldier;
                                mSoldier = hit.collider.GetComponent<SoldierBase>();
                                // In sell mode, soldiers with UnitID 3016 or higher are refused
                                // before any dialog opens, so IsProcessing stays false.
                                if (mSoldier.UnitID >= 3016)
                                {
                                    if (IsSelling)
                                    {
                                        UIManager.Instance.ShowMessage("该单位无法出售");
                                        return;
                                    }                                            
                                }
                                    

                                //询问回收价格
                                if (IsSelling)
                                {
                                    // Soldiers are priced by their own GetSellPrice, which
                                    // SellUnitCallback calls again when the sale is confirmed.
                                    string msg = "是否要回收该单位\n回收价格:" + mSoldier.GetSellPrice();
                                    ConfirmDialog.DisplayConfirm(msg, SellUnitCallback, OnCancelOperation);

                                    IsProcessing = true;

                                    // The marker is created only after the dialog is up and is
                                    // scaled to 0.6 for soldiers.
                                    SelectionEffect = EffectManager.Instance.CreateEffectAtPoint((int)EffectType.WEAPON_SELECT, mSoldier.transform.position);
                                    SelectionEffect.SetScale(new Vector3(0.6f, 0.6f, 0.6f));
                                    return;
                                }
                                else
                                {
                                    // In repair mode a soldier never opens a dialog. This case
                                    // breaks rather than returns, so the Escape check below still
                                    // runs on this frame.
                                    UIManager.Instance.ShowMessage("该单位无法操作");
                                }
                                break;

                            // In sell mode the dialog quotes the refund; in repair mode it quotes
                            // the cost of the missing HP.
                            case "Building":         
                                uType = UnitType.Building;
                                mBuilding = hit.collider.GetComponent<BuildingBase>();
                                //判断是出售还是维修
                                if (IsSelling)
                                {
                                    //询问回收价格
                                    if (mBuilding.UnitID == 2000)        //出售的是金矿
                                    {
                                        mBuilding = null;
                                        UIManager.Instance.ShowMessage("该单位无法出售");
                                        return;
                                    }
                                    else
                                        mSellPrice = (int)(ConstData.BuildingPrice[mBuilding.UnitID - 2001] * 0.8f * ((float)mBuilding.HP / mBuilding.MaxHP));
                                    string msg = "是否要回收该单位\n回收价格:" + mSellPrice.ToString();
                                    ConfirmDialog.DisplayConfirm(msg, SellUnitCallback, OnCancelOperation);
                                    IsProcessing = true;

                                    SelectionEffect = EffectManager.Instance.CreateEffectAtPoint((int)EffectType.WEAPON_SELECT, mBuilding.transform.position);
                                    SelectionEffect.SetScale(new Vector3(1, 1, 1));
                                }
                                else
                                {
                                    //预先询问修理价格
                                    if (mBuilding.HP < mBuilding.MaxHP)
                                    {
                                        // The repair cost is the table value times the number of
                                        // missing HP points, with the table indexed by UnitID -
                                        // 2000. For example, a value of 2 with 30 HP missing costs
                                        // 60.
                                        mRepairPrice = (int)(ConstData.SellBuildingPrice[mBuilding.UnitID - 2000]
                                               * (mBuilding.MaxHP - mBuilding.HP));

                                        string msg = "是否要回维修单位\n维修费用:" + mRepairPrice.ToString();
                                        ConfirmDialog.DisplayConfirm(msg, RepairUnitCallback, OnCancelOperation);

                                        SelectionEffect = EffectManager.Instance.CreateEffectAtPoint((int)EffectType.WEAPON_SELECT, mBuilding.transform.position);
                                        SelectionEffect.SetScale(new Vector3(1, 1, 1));
                                        IsProcessing = true;
                                    }
                                    else
                                        UIManager.Instance.ShowMessage("该单位无需维修");
                                }
                                // Every building pick returns here, so the Escape check below does
                                // not run on that frame.
                                return;
                            case "Fortress":
                                uType = UnitType.Fortress;
                                mBuilding = hit.collider.GetComponent<BuildingBase>();
                                //判断是出售还是维修
                                if (IsSelling)
                                {//询问回收价格                                        
                                    // The fortress refund is 80% of column 3 of row UnitID - 1001,
                                    // scaled by remaining health. For example, 200 at 30/60 HP
                                    // gives (int)(200 * 0.8 * 0.5) = 80.
                                    mSellPrice = (int)(ConstData.FortressAttrs[mBuilding.UnitID - 1001, 
                                                        3] * 0.8f * ((float)mBuilding.HP / mBuilding.MaxHP));
                                    //判断是否有部署单位
                                    var tempTower = mBuilding.GetComponent<Fortress>();
                                    // The quote also includes each unit in TopUnits at its own
                                    // GetSellPrice.
                                    if (tempTower.IsDeployUnit && tempTower.TopUnits.Count > 0)
                                    {//添加上部署单位的回收价格
                                        foreach (var item in tempTower.TopUnits)
                                        {
                                            mSellPrice += item.GetComponent<MeleeSoldier>().GetSellPrice();
                                        }
                                    }
                                    string msg = "是否要回收该单位\n回收价格:" + mSellPrice.ToString();
                                    ConfirmDialog.DisplayConfirm(msg, SellUnitCallback, OnCancelOperation);

                                    SelectionEffect = EffectManager.Instance.CreateEffectAtPoint((int)EffectType.WEAPON_SELECT, mBuilding.transform.position);
                                    if (mBuilding.RequrieGrids == 1)          //根据城墙的大小设置网格指示大小
                                        SelectionEffect.SetScale(new Vector3(0.6f, 0.6f, 0.6f));
                                    else
                                        SelectionEffect.SetScale(new Vector3(1, 1, 1));

                                    IsProcessing = true;    //进入处理流程
                                }
                                else
                                {//预先询问修理价格
                                    if (mBuilding.HP < mBuilding.MaxHP)
                                    {//根据目标类型选择不同的价格表    
                                        if (mBuilding.CompareTag("Building"))  //是建筑物
                                        {
                                            // The repair cost is the full table value times the
                                            // fraction of HP missing. For example, 150 with 25 of
                                            // 100 HP missing gives (int)(150 * 0.25) = 37.
                                            mRepairPrice = (int)(ConstData.BuildingAttrs[mBuilding.UnitID - 2001]
                                                   * ((float)(mBuilding.MaxHP - mBuilding.HP) / mBuilding.MaxHP));
                                        }
                                        else                                        //最后都不是就是城墙
                                        {
                                            // Fortresses use column 3 of their attribute row,
                                            // scaled the same way by the missing fraction.
                                            mRepairPrice = (int)(ConstData.FortressAttrs[mBuilding.UnitID - 1001, 
                                                                  3] * ((float)(mBuilding.MaxHP - mBuilding.HP) / mBuilding.MaxHP));
                                        }
                                        string msg = "是否要维修该单位\n维修费用:" + mRepairPrice.ToString();
                                        ConfirmDialog.DisplayConfirm(msg, RepairUnitCallback, OnCancelOperation);

                                        SelectionEffect = EffectManager.Instance.CreateEffectAtPoint((int)EffectType.WEAPON_SELECT, mBuilding.transform.position);

                                        if (mBuilding.RequrieGrids == 1)          //根据城墙的大小设置网格指示大小
                                            SelectionEffect.SetScale(new Vector3(0.6f, 0.6f, 0.6f));
                                        else
                                            SelectionEffect.SetScale(new Vector3(1, 1, 1));

                                        IsProcessing = true;    //进入处理流程
                                    }
                                    else
                                        UIManager.Instance.ShowMessage("该单位无需维修");
                                }

                                return;
                        }
                    }
                }
            }
        }


        // Escape first closes whichever is open, checking sell mode, then repair mode, then the
        // deploy panel. Only when none is open does it show the exit panel.
        if(Input.GetKeyDown(KeyCode.Escape))
        {//关闭弹出界面或关闭出售模式    
            if (!IsSelling && !IsRepairing && !DeployPanel.gameObject.ActiveState())
            {
                Exitpanel.Enable();
                return;
            }

            if (IsSelling)
            {
                // Calling the toggle again turns sell mode off, which also saves the game.
                OnClickSell();
                return;
            }
            else if (IsRepairing)
            {
                OnClickRepair();
                return;
            }
            else if (DeployPanel.gameObject.ActiveState())
            {
                DeployPanel.OnClickPackup();
                return;
            }

        }
    }

    //点击商店界面
    void OnClickShop()
    {
        // The shop stays closed while any of the three modes is active.
        if (DeployPanel.gameObject.ActiveState() || IsRepairing || IsSelling)
        {
            return;
        }
        ShopPanel.Enable();
    }

    //出售回调函数    
    void SellUnitCallback()
    {
        //针对不同目标类型实现撤销方法
        switch (uType)
        {
            case UnitType.Soldier:
                if (mSoldier != null)
                {
                    // Credits the soldier's current GetSellPrice rather than a stored quote.
                    GamingManager.Instance.AddGold(mSoldier.GetSellPrice());      //增加回收价格
                    // Wall-mounted soldiers skip the grid cleanup and the RemoveUnit call;
                    // OnSellUnit(false) runs for them instead.
                    MeleeSoldier tempSoldier = mSoldier.GetComponent<MeleeSoldier>();
                    //如果不是挂在城墙上的单位，则清理其占用的地图网格
                    if (!tempSoldier.IsOnWall)
                        mSoldier.CurrentGrid.CleanUnit();

                    // Population and the battle system are updated for every sold soldier, whether
                    // it is on a wall or not.
                    GamingManager.Instance.OnAddPopulation(-1);                    //减少人口
                    BattleSystem.Instance.RemoveSoldier(mSoldier);          //从战斗管理器中移除该英雄

                    //如果是挂在城墙上的单位
                    if (tempSoldier.IsOnWall)
                    {                        
                        tempSoldier.OnSellUnit(false);                          //触发回收事件
                    }
                    else
                        GamingManager.Instance.RemoveUnit(tempSoldier.GetMapData());        //从存档中移除单位                        

                    // Destroy takes effect at the end of the frame, so the calls above can still
                    // reach the component.
                    Destroy(mSoldier.gameObject);                           //移除其物体
                    Destroy(SelectionEffect);                               //并移除选中统计
                }
                break;

            case UnitType.Building:
                if (mBuilding != null)
                {
                    // Buildings pay the mSellPrice quoted in Update; OnDeath runs before the save
                    // entry is removed and the object is destroyed.
                    GamingManager.Instance.AddGold(mSellPrice);
                    var tempBuilding = mBuilding.GetComponent<Building>();
                    tempBuilding.OnDeath();

                    GamingManager.Instance.RemoveUnit(mBuilding.GetMapData());      //从存档中移除单位
                    Destroy(mBuilding.gameObject);                           //移除其物体
                    Destroy(SelectionEffect);                               //并移除选中统计
                }

                break;
            case UnitType.Fortress:
                if (mBuilding != null)
                {
                    GamingManager.Instance.AddGold(mSellPrice);
                    var tempTower = mBuilding.GetComponent<Fortress>();
                    // OnSellUnit runs before OnDeath and before the save entry is removed; the
                    // amount paid already includes any units on top.
                    tempTower.OnSellUnit();                    
                    tempTower.OnDeath();

                    GamingManager.Instance.RemoveUnit(tempTower.GetMapData());          //从存档中移除单位
                    Destroy(mBuilding.gameObject);                           //移除其物体
                    Destroy(SelectionEffect);                               //并移除选中统计
                }

                break;
        }
        // Reached whatever uType is, so input resumes even when the target is already gone.
        IsProcessing = false;       //退出处理流程
    }

    //取消操作回调函数
    void OnCancelOperation()
    {
        // Leaves the target fields as they are; the next pick overwrites them.
        IsProcessing = false;       //退出处理流程
        Destroy(SelectionEffect);
    }

    //维修回调函数    
    void RepairUnitCallback()
    {
        if (mBuilding != null)
        {
            // Gold is checked only now, at confirmation; the quoted cost never stops the dialog
            // from opening.
            if (GamingManager.Instance.PlayerGold >= mRepairPrice)
            {
                GamingManager.Instance.AddGold(-mRepairPrice);
                // Repair always restores full HP in a single step.
                mBuilding.HP = mBuilding.MaxHP;
                mBuilding.UpgradeInfo();
                AudioManager.Instance.PlaySoundAtPoint((int)SoundType.BUILDING_LVUP, mBuilding.transform.position);
                Destroy(SelectionEffect);
            }
            else
            {
                UIManager.Instance.ShowMessage("金钱不足!无法完成维修");
                Destroy(SelectionEffect);
            }
        }
        // Runs even when mBuilding is null, so a missing target cannot leave input locked.
        IsProcessing = false;       //退出处理流程
    }

    #region 布置按钮
    //布置按钮点击处理函数    
    void OnClickDeploy()
    {
        //出售或维修模式下按键无效
        if (IsSelling || IsRepairing)
            return;

        // The deploy button is a toggle: it opens the panel and switches the icon, or asks the
        // panel to pack itself up.
        if (!DeployPanel.gameObject.ActiveState())
        {
            DeployPanel.Enable();
            SwapDeployImg(true);
        }
        else
        {
            DeployPanel.OnClickPackup();
        }
    }

    //切换图标切换为封装作用
    public void SwapDeployImg(bool status)
    {
        // While deploying, every button except deploy and begin is locked, and begin is hidden
        // instead. The camera switches to perspective during deploy and back to orthographic
        // after.
        RepairButton.interactable = !status;
        SellButton.interactable = !status;
        ShopButton.interactable = !status;
        SettingsButton.interactable = !status;
        AddPPButton.interactable = !status;
        AddGoldButton.interactable = !status;
        if (status)
        {
            DeployImgs[0].Show(); DeployImgs[1].Hide();
            BeginGameButton.Hide();
            Camera.main.orthographic = false;
        }

        else
        {
            DeployImgs[1].Show(); DeployImgs[0].Hide();
            BeginGameButton.Show();
            Camera.main.orthographic = true;
        }

    }
    #endregion


    #region 修理按钮
    /// <summary>
    /// 点击修理
    /// </summary>
    void OnClickRepair()
    {
        // This toggle does nothing while deploy or sell mode is on; Escape calls it to leave
        // repair mode.
        if (DeployPanel.gameObject.ActiveState() || IsSelling)
            return;
        // Uses the value from before the flip at the end. Entering the mode hides the begin button
        // and locks the other buttons. Leaving restores them and saves the game once for all
        // repairs made in the mode.
        BeginGameButton.gameObject.SetActive(IsRepairing);

        //若进行了修理操作则进行存档
        if (IsRepairing)
            GamingManager.Instance.SaveGame();

        DeployButton.interactable = IsRepairing;
        SellButton.interactable = IsRepairing;
        ShopButton.interactable = IsRepairing;
        SettingsButton.interactable = IsRepairing;
        AddPPButton.interactable = IsRepairing;
        AddGoldButton.interactable = IsRepairing;
        IsRepairing = !IsRepairing;

        SwapRepairImg(IsRepairing);
    }

    /// <summary>
    /// 切换修复状态
    /// </summary>
    /// <param name="status"></param>
    public void SwapRepairImg(bool status)
    {
        // The icon and camera projection follow the same pattern as deploy: perspective while the
        // mode is on.
        if (status)
        {
            RepairImgs[0].Show(); RepairImgs[1].Hide();
            Camera.main.orthographic = false;
        }

        else
        {
            RepairImgs[1].Show(); RepairImgs[0].Hide();
            Camera.main.orthographic = true;
        }
    }
    #endregion

    #region 出售按钮
    /// <summary>
    /// 点击出售
    /// </summary>
    void OnClickSell()
    {
        // Mirrors OnClickRepair: it reads IsSelling before flipping it, so leaving the mode shows
        // the begin button, unlocks the others and saves once for all sales.
        if (DeployPanel.gameObject.ActiveState() || IsRepairing)
            return;

        BeginGameButton.gameObject.SetActive(IsSelling);        

        if (IsSelling)        //若进行了出售操作则进行存档
            GamingManager.Instance.SaveGame();
        DeployButton.interactable = IsSelling;
        RepairButton.interactable = IsSelling;
        ShopButton.interactable = IsSelling;
        SettingsButton.interactable = IsSelling;
        AddPPButton.interactable = IsSelling;
        AddGoldButton.interactable = IsSelling;
        IsSelling = !IsSelling;
        SwapSellImg(IsSelling);
    }

    /// <summary>
    /// 切换出售状态
    /// </summary>
    /// <param name="status"></param>
    public void SwapSellImg(bool status)
    {
        if (status)
        {
            SellImgs[0].Show(); SellImgs[1].Hide();
            Camera.main.orthographic = false;
        }
        else
        {
            SellImgs[1].Show(); SellImgs[0].Hide();
            Camera.main.orthographic = true;
        }
    }
    #endregion

    //点击设置
    void OnClickSettings()
    {
        if (DeployPanel.gameObject.ActiveState() || IsSelling || IsRepairing)
            return;

        SettingsPanel.Enable();
    }

    //点击开始触发事件
    void OnClickBeginGame()
    {
        // A battle starts only when PlayerPP reaches BattleSystem.BattlePP; the UI switch, battle
        // start and music change all happen in this one call.
        if (GamingManager.Instance.PlayerPP >= BattleSystem.BattlePP)
        {
            UIManager.Instance.ShowUI(1);
            BattleSystem.Instance.OnBattleBegin();
            AudioManager.Instance.PlaySound((int)SoundType.CATCH_DOWN);
            AudioManager.Instance.StopPlayBGM();
            AudioManager.Instance.PlayerBGM((int)MusicType.FIGHTING);
        }
        else
            UIManager.Instance.ShowMessage("你的体力不足!");
    }

    /// <summary>
    /// 奖励金钱
    /// </summary>
    void OnClickAddMoney()
    {
        UIManager.Instance.ShowMessage("奖励功能暂未开启");
    }
    /// <summary>
    /// 奖励体力
    /// </summary>
    void OnClickAddPP()
    {
        UIManager.Instance.ShowMessage("奖励功能暂未开启");
    }

    /// <summary>
    /// 设置当前金钱数
    /// </summary>
    /// <param name="content"></param>
    public void SetMonenyContent(string content)
    {
        MoneyText.text = content;
    }

    /// <summary>
    /// 设置体力
    /// </summary>
    /// <param name="pp"></param>
    public void SetPPContent(string pp)
    {
        PPText.text = pp;
    }

    /// <summary>
    /// 设置当前人口数
    /// </summary>
    /// <param name="p"></param>
    public void SetPopulationContent(string p)
    {
        PopulationText.text = p;
    }

    /// <summary>
    /// 设置体力恢复计时器启用与禁用
    /// </summary>
    /// <param name="setStatus"></param>
    public void SetPPTimer(bool setStatus = true)
    {
        // Init hides the timer, and the parameterless call shows it.
        PPTimer.gameObject.SetActive(setStatus);
    }

    /// <summary>
    /// 设置体力恢复计时器的文本
    /// </summary>
    /// <param name="t"></param>
    public void SetPPTimerText(string t)
    {
        PPTimer.text = t;
    }

    //是否指针不在UI上
    bool IsNotOnUI()
    {
        // Reads touch 0, or the mouse (pointer -1) when no touch is active.
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
        {
            return true;
        }
        return false;
    }
}
