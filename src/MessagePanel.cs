/*
 * A one-button message popup. Init hides it, SetMessage shows it with the given text, and the
 * confirm button clears the text and hides it again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// 信息弹出界面
/// </summary>
public class MessagePanel : MonoEnhanced
{
    [SerializeField] Text MessageText;       //信息内容

    [SerializeField] EButton ConfirmButton;       //确认按钮

    public override void Init()
    {
        base.Init();
        ConfirmButton.SetClickEvent(OnClickConfirm);
        Disable();
    }

    /// <summary>
    /// 显示内容
    /// </summary>
    /// <param name="msg"></param>
    public void SetMessage(string msg)
    {
        Enable();
        MessageText.text = msg;
    }

    /// <summary>
    /// 点击确认事件
    /// </summary>
    void OnClickConfirm()
    {
        MessageText.text = string.Empty;

        Disable();
    }

}
