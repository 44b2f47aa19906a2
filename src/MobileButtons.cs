/*
 * Deactivates its own GameObject at Start on Windows and Linux standalone players.
 */
using UnityEngine;

public class MobileButtons : MonoBehaviour
{
    void Start()
    {
        if (Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
            this.gameObject.SetActive(false);
    }
}
