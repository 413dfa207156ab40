// Stand-in for Google Analytics (GoogleAnalyticsV3), an analytics service: not rebuilt; it prints.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession() => Console.WriteLine("[analytics] session started");
    public void StopSession() => Console.WriteLine("[analytics] session stopped");
}
