/// <summary>
/// 常量与数值表. 城墙编号从1001, 建筑编号从2000 (2000为金矿), 士兵编号从3001
/// </summary>
public static class ConstData
{
    static readonly string[] Nums = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

    /// <summary>
    /// 关卡数转中文: 1 → 一, 11 → 十一, 20 → 二十; 100及以上直接用数字
    /// </summary>
    public static string NumToLevel(int num)
    {
        if (num < 0 || num >= 100)
            return num.ToString();
        if (num < 10)
            return Nums[num];
        return (num >= 20 ? Nums[num / 10] : "") + "十" + (num % 10 > 0 ? Nums[num % 10] : "");
    }

    /// <summary>城墙属性(1001起): 生命, 占用网格, 城墙位置数, 价格</summary>
    public static readonly int[,] FortressAttrs = { { 600, 2, 3, 300 } };

    /// <summary>建筑价格(2001起)</summary>
    public static readonly int[] BuildingPrice = { 200 };

    /// <summary>建筑完整维修费用(2001起)</summary>
    public static readonly int[] BuildingAttrs = { 160 };

    /// <summary>建筑每点生命的维修费用(2000起)</summary>
    public static readonly float[] SellBuildingPrice = { 0.5f, 0.4f };

    /// <summary>士兵价格(3001起): 部署价格, 回收价格; 3016起不可出售</summary>
    public static readonly int[,] SoldierPrice =
    {
        { 100, 80 }, { 150, 120 }, { 180, 140 }, { 200, 160 }, { 220, 180 }, { 250, 200 },
        { 280, 220 }, { 300, 240 }, { 330, 260 }, { 360, 290 }, { 400, 320 }, { 440, 350 },
        { 480, 380 }, { 520, 420 }, { 560, 450 }, { 600, 0 }, { 800, 0 }
    };

    /// <summary>士兵一级属性(3001起): 生命, 攻击</summary>
    static readonly int[,] SoldierAttrs =
    {
        { 300, 40 }, { 200, 30 }, { 320, 45 }, { 220, 35 }, { 350, 50 }, { 240, 40 },
        { 380, 55 }, { 260, 45 }, { 400, 60 }, { 280, 50 }, { 430, 65 }, { 300, 55 },
        { 460, 70 }, { 320, 60 }, { 500, 75 }, { 600, 80 }
    };

    const int MaxLevel = 3;

    /// <summary>
    /// 士兵各级属性, 每升一级生命与攻击增加一级的四分之一
    /// </summary>
    public static SoldierData GetNewSoldier(int unitId)
    {
        var data = new SoldierData { UnitID = unitId, LevelDatas = new SoldierLevelData[MaxLevel] };
        for (int i = 0; i < MaxLevel; i++)
        {
            data.LevelDatas[i] = new SoldierLevelData
            {
                HP = SoldierAttrs[unitId - 3001, 0] * (4 + i) / 4,
                Attack = SoldierAttrs[unitId - 3001, 1] * (4 + i) / 4
            };
        }
        return data;
    }
}
