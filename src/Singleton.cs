/*
 * Gives each class T one shared instance, built once by the static constructor through
 * Activator.CreateInstance with nonpublic set to true, so T may keep its constructor private.
 */
using System;
using UnityEngine;



namespace jalvoLia
{
    /// <summary>
    /// 泛型实现模板类单例
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Singleton<T> where T : class
    {
        private static readonly T instance;
        static Singleton()
        {
            instance = (T)Activator.CreateInstance(typeof(T), true);
        }
        public Singleton() { }
        public static T Instance
        {
            get { return instance; }
        }
    }
}
