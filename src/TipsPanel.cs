using UnityEngine;

/// <summary>
/// 指引面板
/// </summary>
public class TipsPanel : SingletonMono<TipsPanel>
{
    [SerializeField] EButton CloseButton;

    public override void Init()
    {
        base.Init();
        CloseButton.SetClickEvent(Disable);
        Disable();
    }
}
