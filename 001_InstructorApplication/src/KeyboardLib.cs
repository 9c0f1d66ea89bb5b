/*
 * SetupKeyboardHook installs OnKey as a system-wide low-level hook. OnKey checks each key-down
 * against the ignore time, the foreground process and the HotKeys table, then publishes the match.
 * IgnoreNextKeys only moves the shared ignoreUntil time that OnKey checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ElteNoPublic.Tools;
using ZalrevelUtil;

namespace InstructorApplication
{
    /// <summary>
    /// The console's hot keys, taken by a keyboard hook (Windows only) while the console is the
    /// foreground program: F5 pauses or resumes, F6 fast-forwards, F7 adds a comment, F8 a video
    /// bookmark, F9 ends the session. Each publishes its EventEnum value.
    /// </summary>
    internal static class KeyboardLib
    {
        private const int WH_KEYBOARD_LL = 13;
        /// <summary>
        /// Only this message counts, so a key held with Alt, which arrives as a system key-down,
        /// publishes nothing.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        /// <summary>
        /// IgnoreNextKeys at time t makes OnKey drop key-downs until t plus 500 ms.
        /// </summary>
        private const int IgnoreMilliseconds = 500;

        private static readonly Dictionary<Keys, EventEnum> HotKeys = new Dictionary<Keys, EventEnum>
        {
            { Keys.F5, EventEnum.TogglePaused },
            { Keys.F6, EventEnum.FastForward },
            { Keys.F7, EventEnum.AddComment },
            { Keys.F8, EventEnum.AddVideoBookmark },
            { Keys.F9, EventEnum.EndSession }
        };

        private delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Held in a static field so the delegate stays alive while native code calls it.
        /// </summary>
        private static HookProc hookProc;
        private static IntPtr hook;
        /// <summary>
        /// Starts at DateTime.MinValue, so no keys are ignored until IgnoreNextKeys is called.
        /// </summary>
        private static DateTime ignoreUntil;

        public static void SetupKeyboardHook()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                Log.Info("No keyboard hook: hot keys need Windows");
                return;
            }
            hookProc = OnKey;
            // Thread id 0 makes the hook global, so keys meant for every program reach OnKey; the
            // handle is kept for CallNextHookEx.
            using (ProcessModule module = Process.GetCurrentProcess().MainModule)
                hook = SetWindowsHookEx(WH_KEYBOARD_LL, hookProc, GetModuleHandle(module.ModuleName), 0);
        }

        /// <summary>Ignores the hot keys for a moment (e.g. the key that closed a dialog).</summary>
        public static void IgnoreNextKeys()
        {
            ignoreUntil = DateTime.Now.AddMilliseconds(IgnoreMilliseconds);
        }

        private static IntPtr OnKey(int code, IntPtr wParam, IntPtr lParam)
        {
            EventEnum ev;
            // A negative code must be passed on untouched. lParam points to a structure whose
            // first field is the virtual key code, without modifiers, so Shift+F5 still reads as
            // F5.
            if (code >= 0 && wParam == (IntPtr)WM_KEYDOWN && DateTime.Now >= ignoreUntil && IsForeground()
                && HotKeys.TryGetValue((Keys)Marshal.ReadInt32(lParam), out ev))
                Messenger.Publish(ev);
            // Every key goes on to the next hook, so hot keys still reach the focused control.
            return CallNextHookEx(hook, code, wParam, lParam);
        }

        private static bool IsForeground()
        {
            uint process;
            GetWindowThreadProcessId(GetForegroundWindow(), out process);
            return process == (uint)Process.GetCurrentProcess().Id;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetModuleHandle(string moduleName);
    }
}
