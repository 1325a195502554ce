/*
 * Stand-in for how an iOS build links the scripts' [DllImport("__Internal")] functions into the app:
 * maps "__Internal" to the device stand-in (libiosdevice.so, built from stubs/device) and delivers the
 * device's UnitySendMessage replies to the named scene object.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class InternalLibrary
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void SendMessageFn(string obj, string method, string message);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void SetSendMessageFn(SendMessageFn send);

        static SendMessageFn send;

        public static void Bind(Assembly scripts)
        {
            IntPtr lib = NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libiosdevice.so"));
            NativeLibrary.SetDllImportResolver(scripts, (name, asm, path) => name == "__Internal" ? lib : IntPtr.Zero);
            send = (obj, method, message) =>
            {
                GameObject target = GameObject.Find(obj);
                if (target != null) target.SendMessage(method, message);
            };
            Marshal.GetDelegateForFunctionPointer<SetSendMessageFn>(NativeLibrary.GetExport(lib, "UnitySetSendMessage"))(send);
        }
    }
}
