using UnityEngine;

/// <summary>
/// 界面管理: 初始化各界面, 切换主界面与战斗界面, 弹出信息, 查找网格
/// </summary>
public class UIManager : SingletonMono<UIManager>
{
    public MainPanel MainPanel;             //主界面
    public GamingPanel GamingPanel;         //战斗界面
    [SerializeField] MessagePanel MessagePanel;
    [SerializeField] TipsPanel TipsPanel;
    [SerializeField] ConfirmDialog ConfirmDialog;
    [SerializeField] ExitPanel ExitPanel;
    [SerializeField] FieldGrid[] Grids;     //地图网格, 按序号排列

    public override void Init()
    {
        base.Init();
        // 主界面初始化时读取 TipsPanel.Instance, 所以提示面板先初始化
        TipsPanel.Init();
        MainPanel.Init();
        GamingPanel.Init();
        MessagePanel.Init();
        ConfirmDialog.Init();
        ExitPanel.Init();
    }

    /// <summary>
    /// 0: 主界面, 1: 战斗界面
    /// </summary>
    public void ShowUI(int index)
    {
        if (index == 0)
        {
            GamingPanel.Disable();
            MainPanel.Enable();
        }
        else
        {
            MainPanel.Disable();
            GamingPanel.Enable();
        }
    }

    public void ShowMessage(string msg)
    {
        MessagePanel.SetMessage(msg);
    }

    public FieldGrid GetGridByIndex(int index)
    {
        return Grids[index];
    }
}
