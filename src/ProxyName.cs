/*
 * String keys for proxies; MAIN and PROPERTY are the same strings as NotificationName keys.
 */
using UnityEngine;

public static class ProxyName
{
    public const string MAIN = "MAIN";
    public const string GAMING = "GAMING";
    public const string PROPERTY = "PROPERTY";
}
