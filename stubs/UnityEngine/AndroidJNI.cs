// Stand-in of the Unity engine for running the game's scripts outside the engine: the Java bridge. There is
// no Java side here: of the game's platform plug-in class it finds only the calls that this machine and the
// sign-in service answer (the free storage, the last sign-in, signing in from it and signing out); every
// other class and call finds nothing and returns the default.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    [StructLayout(LayoutKind.Explicit)]
    public struct jvalue
    {
        [FieldOffset(0)] public bool z;
        [FieldOffset(0)] public byte b;
        [FieldOffset(0)] public char c;
        [FieldOffset(0)] public short s;
        [FieldOffset(0)] public int i;
        [FieldOffset(0)] public long j;
        [FieldOffset(0)] public float f;
        [FieldOffset(0)] public double d;
        [FieldOffset(0)] public IntPtr l;
    }

    public static class AndroidJNI
    {
        // The game's platform plug-in class, found by its own name under any package.
        private const string PluginClass = "/SSGamePluginManager";
        private static readonly IntPtr PluginHandle = new IntPtr(1);
        // The plug-in's calls answered here; a call's method ID is its place in this list, from 1.
        private static readonly string[] PluginMethods = { "GetStorageSize", "GetWGLoginRecord", "WGLogin", "Logout" };

        private static bool Is(IntPtr clazz, IntPtr methodID, string name)
        {
            return clazz == PluginHandle && methodID == new IntPtr(Array.IndexOf(PluginMethods, name) + 1);
        }

        public static IntPtr FindClass(string name) { return name.EndsWith(PluginClass) ? PluginHandle : IntPtr.Zero; }
        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig)
        {
            return clazz == PluginHandle ? new IntPtr(Array.IndexOf(PluginMethods, name) + 1) : IntPtr.Zero;
        }
        public static IntPtr GetFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr NewStringUTF(string bytes) { return IntPtr.Zero; }
        public static string GetStringUTFChars(IntPtr str) { return null; }
        public static void DeleteLocalRef(IntPtr obj) { }
        public static void DeleteGlobalRef(IntPtr obj) { }
        public static IntPtr NewGlobalRef(IntPtr obj) { return IntPtr.Zero; }
        public static IntPtr ExceptionOccurred() { return IntPtr.Zero; }
        public static void ExceptionClear() { }
        // Signing in from the last sign-in (the platform asked for), and signing out.
        public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            if (Is(clazz, methodID, "WGLogin")) SignInService.LoginFromRecord(args[0].i);
            if (Is(clazz, methodID, "Logout")) SignInService.Logout();
        }
        public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return false; }
        // The platform of the last sign-in, 0 for none.
        public static int CallStaticIntMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            return Is(clazz, methodID, "GetWGLoginRecord") ? SignInService.LoginRecord() : 0;
        }
        // The free storage of the data folder's drive, in megabytes.
        public static long CallStaticLongMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            return Is(clazz, methodID, "GetStorageSize") ? new DriveInfo(Application.DataFolder).AvailableFreeSpace / (1024 * 1024) : 0L;
        }
        public static float CallStaticFloatMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return 0f; }
        public static double CallStaticDoubleMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return 0.0; }
        public static string CallStaticStringMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return null; }
        public static IntPtr CallStaticObjectMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { }
        public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return false; }
        public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return 0; }
        public static long CallLongMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return 0L; }
        public static double CallDoubleMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return 0.0; }
        public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return null; }
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
        public void CallStatic(string methodName, params object[] args) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
        public FieldType Get<FieldType>(string fieldName) { return default(FieldType); }
        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
        public void Set<FieldType>(string fieldName, FieldType val) { }
        public void SetStatic<FieldType>(string fieldName, FieldType val) { }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }

    public class UnityException : SystemException
    {
        public UnityException() : base("A Unity Runtime error occurred!") { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}
