using UnityEngine;

/// <summary>
/// 角色商店界面
/// </summary>
public class ShopPanel : MonoEnhanced
{
    [SerializeField] EButton CloseButton;

    public override void Init()
    {
        base.Init();
        CloseButton.SetClickEvent(Disable);
        Disable();
    }
}
