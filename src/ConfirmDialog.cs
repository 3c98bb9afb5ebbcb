using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 确认框
/// </summary>
public class ConfirmDialog : MonoEnhanced
{
    [SerializeField] Text ConfirmText;
    [SerializeField] EButton SureButton;
    [SerializeField] EButton CancelButton;

    UnityAction onConfirm;
    UnityAction onCancel;

    public override void Init()
    {
        base.Init();
        SureButton.SetClickEvent(() => Close(onConfirm));
        CancelButton.SetClickEvent(() => Close(onCancel));
        Disable();
    }

    public void DisplayConfirm(string msg, UnityAction onConfirm, UnityAction onCancel)
    {
        Enable();
        ConfirmText.text = msg;
        this.onConfirm = onConfirm;
        this.onCancel = onCancel;
    }

    void Close(UnityAction callback)
    {
        Disable();
        callback?.Invoke();
    }
}
