/*
 * Holds a static helper that formats a time given in seconds as text.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Amazon.S3;
using Amazon.CognitoIdentity;

public class Toolbox : MonoBehaviour
{
    //-----------------------------------------------------
    // Seconds and hundredths, as 00:00
    public static string GetStringFromTime(float time)
    {
        // For 5.678 s, Seconds is 5 and Milliseconds 678, so 678 / 10 = 67 gives "05:67".
        TimeSpan t = TimeSpan.FromSeconds(time);
        return string.Format("{1:D2}:{2:D2}",
                t.Minutes,
                t.Seconds,
                t.Milliseconds / 10);
    }
}
