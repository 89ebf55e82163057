/*
 * Drives the Android vibrator service obtained in Awake, gated by the Vibration setting. Timed
 * intensity vibrations repeat a short pattern, and Update stops them when vibrateTimeLeft runs
 * out. Cancel stops the device and schedules CancelRetry 0.1 s later to cancel again unless a
 * timed vibration has started meanwhile.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EVDALIX
{
public sealed class Vibration : BaseSystem<Vibration>
{
    #region Fields
    private float vibrateTimeLeft = 0;
    List<long[]> intensityPatterns = new List<long[]>();
    AndroidJavaObject javaVibrator = null;
    #endregion

    #region Monobehaviour
    protected override void Awake()
    {
        using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            javaVibrator = activity.Call<AndroidJavaObject>("getSystemService", "vibrator");
        }

        // Build intensity patterns array.
        for (int i = 1; i <= 10; i++)
        {
            // Android patterns alternate off and on milliseconds, so i = 1 gives {9, 5} and i = 10
            // gives {0, 50}: higher intensity means longer on time and shorter off time.
            intensityPatterns.Add(new long[] { 10 - i, i * 5 });
        }
    }
    #endregion

    #region Public methods
    public bool HasVibrator()
    {
        if (javaVibrator != null) return javaVibrator.Call<bool>("hasVibrator");
        return false;
    }

    public void Vibrate(long milliseconds)
    {
        if (!CheckSettings())
            return;

        // Cancel schedules CancelRetry, so it is removed right away to keep it from stopping the
        // new vibration.
        Cancel();
        CancelInvoke("CancelRetry");
        if (javaVibrator != null) javaVibrator.Call("vibrate", milliseconds);
    }

    public void Vibrate(long[] pattern, int repeat)
    {
        if (!CheckSettings())
            return;

        Cancel();
        CancelInvoke("CancelRetry");
        if (javaVibrator != null) javaVibrator.Call("vibrate", pattern, repeat);
    }

    public void Vibrate(long milliseconds, int intensity)
    {
        if (!CheckSettings())
            return;

        if (intensity < 0 || intensity >= 10)
        {
            return;
        }

        // Repeat index 0 loops the pattern until cancelled, so Update enforces the duration, e.g.
        // 500 ms becomes 0.5 s of vibrateTimeLeft.
        Vibrate(intensityPatterns[intensity], 0);
        vibrateTimeLeft = milliseconds / 1000f;
    }

    public void Cancel()
    {
        vibrateTimeLeft = 0;
        if (javaVibrator != null)
        {
            javaVibrator.Call("cancel");
            Invoke("CancelRetry", 0.1f);
        }
    }
    #endregion

    #region Implementation
    private void CancelRetry()
    {
    if (vibrateTimeLeft == 0)
        {
            // float.MinValue marks the retry as done and keeps Update from counting down.
            vibrateTimeLeft = float.MinValue;
            if (javaVibrator != null) javaVibrator.Call("cancel");
        }
    }

    void Update()
    {
        if (vibrateTimeLeft > 0)
        {
            vibrateTimeLeft -= Time.deltaTime;
            if (vibrateTimeLeft <= 0)
            {
                Cancel();
            }
        }
    }

    private bool CheckSettings()
    {
        string success;
        // The stored setting text must parse as a bool, otherwise bool.Parse throws.
        return bool.Parse(SingletonNetwork<SettingSystem>.Instance.GetProfile(SettingSystem.SettingTypes.Vibration, out success));
    }

    void OnApplicationPause(bool state)
    {
        Cancel();
    }

    protected override void OnDestroy()
    {
        Cancel();

        // now call the BaseSystem OnDestroy
        base.OnDestroy();
    }
    #endregion
}
}
