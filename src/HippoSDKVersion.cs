/*
 * Reports the SDK version string "1.0" through the overridden Number property.
 */
using UnityEngine;
using System;

public class HippoSDKVersion : Version
{   
    private const string _number = "1.0";
    
    public override string Number
    {
        get { return _number; }
    }
}
