// Stand-in for the mobile native rate-us dialog: MobileNativeRateUs and MNDialogResult. A desktop player has no native dialog, so none opens and no answer comes.
using System;
using UnityEngine;

public enum MNDialogResult
{
    RATED,
    DECLINED,
    NEXT_TIME,
}

public class MobileNativeRateUs
{
    public string title;
    public string message;
    public string yes;
    public string later;
    public string no;
    public string appleId;
    public string url;

    public event Action<MNDialogResult> OnComplete = delegate { };

    public MobileNativeRateUs(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public void SetAppleId(string appleId)
    {
        this.appleId = appleId;
    }

    public void SetAndroidAppUrl(string url)
    {
        this.url = url;
    }

    public void Start()
    {
        Debug.Log("MobileNativeRateUs: no native dialog on this platform");
    }
}
