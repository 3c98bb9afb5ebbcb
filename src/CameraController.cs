using UnityEngine;

/// <summary>
/// 相机控制 (主界面持有, 暂无行为)
/// </summary>
public class CameraController : MonoBehaviour
{
}
