// Stand-in for the EasyTween UI animation asset: opening and closing a panel, without the animation.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    /// <summary>
    /// Toggles the panel: shows a hidden one and hides a shown one.
    /// </summary>
    public void OpenCloseObjectAnimation()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
