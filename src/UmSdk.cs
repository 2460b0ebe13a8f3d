/*
 * Wraps the Umeng Analytics and GA static APIs for event and level tracking. The constructor
 * starts Analytics and then sets logging. Each method sends its data first and then writes a Unity
 * log line when IsDebug is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Umeng;

public class UmSdk
{

    public bool IsDebug;

    public UmSdk(bool isDebug)
    {
        if (isDebug)
        {
            Debug.Log("untiy um init :");
        }
        Analytics.Start();
        SetDebugLog(isDebug);
    }

    public void SetDebugLog(bool islog)
    {
        IsDebug = islog;
        // Switches the library's own logging as well as the Unity log lines written in this class.
        Analytics.SetLogEnabled(islog);
    }

    public void OnEvent(string eventID)
    {
        Analytics.Event(eventID);
        if (IsDebug)
        {
            Debug.Log("unity um OnEvent：" + eventID);
        }

    }

    public void OnEvent(string eventID, string label)
    {

        Analytics.Event(eventID, label);
        if (IsDebug)
        {
            Debug.Log("unity um OnEvent：" + eventID +" label：" + label);
        }
    }

    /// <summary>
    /// Each arg is split on splitChar and kept only when it gives exactly two parts. With '@',
    /// "level@3" becomes level=3, while "a@b@c" or "note" are skipped. A repeated key makes
    /// Dictionary.Add throw before anything is sent.
    /// </summary>
    public void OnEvent(string eventID, string[] args,char splitChar)
    {

        Dictionary<string, string> dic = new Dictionary<string, string>();
        for (int i = 0; i < args.Length; i++)
        {
            string[] strArr = args[i].Split(new char[] { splitChar });
            if (strArr.Length == 2)
            {
                dic.Add(strArr[0], strArr[1]);
            }
        }
        Analytics.Event(eventID, dic);
        if (IsDebug)
        {
            string argsStr = string.Empty;
            for (int i = 0; i < args.Length; i++)
            {
                // The debug line joins the raw args with "##", including malformed ones that were
                // skipped.
                argsStr += args[i]+"##";
            }
            Debug.Log("unity um OnEvent：" + eventID + " args：" + argsStr);
        }


    }

    public void OnEventValue(string eventID, string[] args,char splitChar,int value)
    {

        Dictionary<string, string> dic = new Dictionary<string, string>();
        for (int i = 0; i < args.Length; i++)
        {
            string[] strArr = args[i].Split(new char[] { splitChar });
            if (strArr.Length == 2)
            {
                dic.Add(strArr[0], strArr[1]);
            }
        }
        // Uses the same parsing as the args overload of OnEvent, with value sent as the event's
        // numeric value.
        Analytics.Event(eventID, dic, value);
        if (IsDebug)
        {
            string argsStr = string.Empty;
            for (int i = 0; i < args.Length; i++)
            {
                argsStr += args[i] + "##";
            }
            Debug.Log("unity um OnEvent：" + eventID + " args：" + argsStr + " value：" + value);
        }

    }

    public void StartLevel(string levelID)
    {
        GA.StartLevel(levelID);
        if (IsDebug)
        {
            Debug.Log("unity um StartLevel：" + levelID );
        }
    }

    public void FinishLevel(string levelID)
    {
        GA.FinishLevel(levelID);
        if (IsDebug)
        {
            Debug.Log("unity um FinishLevel：" + levelID);
        }
    }

    public void FailLevel(string levelID)
    {
        GA.FailLevel(levelID);
        if (IsDebug)
        {
            Debug.Log("unity um FailLevel：" + levelID);
        }
    }

}
