using UnityEngine;

/// <summary>
/// 角色放置菜单: 选择士兵后点击空网格或城墙进行部署
/// </summary>
public class DeployPanel : MonoEnhanced
{
    [SerializeField] EButton PackupButton;          //收起按钮
    [SerializeField] EButton[] SoldierButtons;      //士兵选择按钮
    [SerializeField] GameObject[] SoldierPrefabs;   //与按钮对应的士兵预制体

    GameObject mSelected;     //选中的士兵

    public override void Init()
    {
        base.Init();
        PackupButton.SetClickEvent(OnClickPackup);
        for (int i = 0; i < SoldierButtons.Length; i++)
        {
            var prefab = SoldierPrefabs[i];
            SoldierButtons[i].SetClickEvent(() => mSelected = prefab);
        }
        Disable();
    }

    /// <summary>
    /// 收起菜单并存档
    /// </summary>
    public void OnClickPackup()
    {
        Disable();
        UIManager.Instance.MainPanel.SwapDeployImg(false);
        GamingManager.Instance.SaveGame();
    }

    private void Update()
    {
        if (mSelected == null || !Input.GetMouseButtonDown(0))
            return;
        RaycastHit hit;
        if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            return;
        FieldGrid grid = hit.collider.GetComponent<FieldGrid>();
        Fortress fortress = hit.collider.GetComponent<Fortress>();
        if ((grid == null || grid.HasUnit) && (fortress == null || !fortress.HasFreePlace))
            return;

        var manager = GamingManager.Instance;
        int unitId = mSelected.GetComponent<MeleeSoldier>().UnitID;
        int price = ConstData.SoldierPrice[unitId - 3001, 0];
        if (manager.PlayerGold < price)
        {
            UIManager.Instance.ShowMessage("金钱不足");
            return;
        }
        manager.AddGold(-price);
        GameObject obj = Utils.CreateGameObject(mSelected, hit.collider.transform.position);
        MeleeSoldier soldier = obj.GetComponent<MeleeSoldier>();
        soldier.InstanceID = manager.NewInstanceID();
        if (grid != null)
        {
            soldier.SetGrid(grid);
            grid.SetUnitObj(obj);
            soldier.OnDeploy();
            manager.MapUnits.Add(obj);
        }
        else
        {
            fortress.SetDeployUnit(obj);
            soldier.OnDeployWall(fortress.UnitID, fortress.InstanceID);
            manager.WallObjs.Add(obj);
        }
        manager.OnAddPopulation(1);
    }
}
