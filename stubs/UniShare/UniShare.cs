// Stand-in for UniShare, the device's share sheet: not rebuilt; it prints that the screen was shared.
using System;
using UnityEngine;

public class UniShare : MonoBehaviour
{
    public void TakeScreenshotAndShare() => Console.WriteLine("[share] screenshot shared");
}
