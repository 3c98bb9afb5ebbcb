using UnityEngine;

/// <summary>
/// 退出面板
/// </summary>
public class ExitPanel : MonoEnhanced
{
    [SerializeField] EButton QuitButton;
    [SerializeField] EButton BackButton;

    public override void Init()
    {
        base.Init();
        QuitButton.SetClickEvent(Application.Quit);
        BackButton.SetClickEvent(Disable);
        Disable();
    }
}
