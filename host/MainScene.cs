// MainScene's setup: what the Unity scene held (the camera and the boot object with InitGame).
using UnityEngine;

public static partial class Scenes
{
    public static void MainScene()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographic = true;
        new GameObject("InitGame").AddComponent<InitGame>();
    }
}
