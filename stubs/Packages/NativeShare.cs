// Stand-in for NativeShare: the phone's share sheet; prints what it would share.
using System;

public class NativeShare
{
    string subject = "", text = "";
    public NativeShare SetSubject(string value) { subject = value; return this; }
    public NativeShare SetText(string value) { text = value; return this; }
    public void Share()
    {
        UnityEngine.Debug.Log("Share " + subject + ": " + text);
        Console.WriteLine("Share " + subject + ": " + text);
    }
}
