/*
 * Declares a static InitGame entry point that takes a scene type.
 */
using UnityEngine;

public static class DebugUtils {
    public static void InitGame (SceneType scene) {
    }
}
