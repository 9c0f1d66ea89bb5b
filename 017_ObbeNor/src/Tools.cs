/*
 * Shared helpers for the wizard. Log formats text and hands it to the ElteNoPublic logger.
 * Localization translates text through the SapsCommonResources translator and then formats it.
 * Tools and AppTools give enum descriptions, a lambda-based equality comparer, the program's name
 * and its folder. ManikinInfo and the enums describe the devices that were found and the network
 * states they report, and GetDescription can read the Description attributes on ManikinFamilyType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace ObbeNor
{
    static class Log
    {
        public static void Info(string format, params object[] args)
        {
            // With no args the format string is logged as it is, so a plain message that contains
            // braces, such as "a {x}", is not passed to string.Format, which would throw on it.
            ElteNoPublic.Tools.Log.Info(args.Length == 0 ? format : string.Format(format, args));
        }

        public static void Info(Exception e, string message)
        {
            // The exception is appended through its ToString, so the log line holds the message,
            // the exception's type and text, and its stack trace.
            ElteNoPublic.Tools.Log.Info(message + ": " + e);
        }

        public static void Error(Exception e, string message)
        {
            ElteNoPublic.Tools.Log.Error(message + ": " + e);
        }
    }

    static class Localization
    {
        /// <summary>The text in the program's language (as it is when it has no translation), formatted with args.</summary>
        public static string Translate(string text, params object[] args)
        {
            string translated = SapsCommonResources.Translator.gettextTranslate(text);
            // Formatting happens after translation, so the translated pattern must keep the
            // {0}-style placeholders that the args fill.
            return args.Length == 0 ? translated : string.Format(translated, args);
        }
    }

    static class Tools
    {
        /// <summary>The value's Description attribute, else its name.</summary>
        public static string GetDescription(this Enum value)
        {
            // GetField finds no field for a value that matches no member, such as
            // (ManikinFamilyType)5, whose name is "5". The field is then null, and the method
            // returns that name.
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>Items are equal when the lambda says so; all hash alike, so only the lambda decides.</summary>
        public class LambdaComparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, T, bool> equals;

            public LambdaComparer(Func<T, T, bool> equals)
            {
                this.equals = equals;
            }

            public bool Equals(T x, T y)
            {
                return equals(x, y);
            }

            public int GetHashCode(T obj)
            {
                // With a constant hash every item falls into one bucket, so a set or Distinct that
                // uses this comparer calls equals on each pair. Only equals decides, for any
                // lambda, but lookups take linear time.
                return 0;
            }
        }
    }

    static class AppTools
    {
        public static string ProgramName
        {
            get { return typeof(AppTools).Assembly.GetName().Name; }
        }

        /// <summary>The program's folder, without a trailing separator.</summary>
        public static string ProgramPath
        {
            // BaseDirectory may end in a separator. Trimming it lets Path.Combine or a caller add
            // its own separator without doubling it.
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }
    }

    public enum ManikinFamilyType
    {
        [Description("SimPad")]
        SimPad,
        [Description("LinkBox")]
        LinkBox
    }

    /// <summary>One found device as the device-choice step lists it.</summary>
    class ManikinInfo
    {
        public ManikinInfo(string name, ManikinFamilyType type, SimPadDevice device, string description, bool available)
        {
            Name = name;
            Type = type;
            Device = device;
            Description = description;
            Available = available;
        }

        public string Name { get; private set; }
        public ManikinFamilyType Type { get; private set; }
        public SimPadDevice Device { get; private set; }
        public string Description { get; private set; }
        /// <summary>False when another computer uses the device.</summary>
        public bool Available { get; private set; }
    }

    /// <summary>The network states that the LinkBox firmware (6 and later) reports, in the firmware's order.</summary>
    public enum NetworkStateEnum
    {
        /// <summary>
        /// Values count from 0 in declaration order, so a reported number maps to the right state
        /// only while this order matches the firmware's. Inserting a member shifts every later
        /// value.
        /// </summary>
        NETWORK_STATE_UNKNOWN,
        NETWORK_STATE_FLIGHTMMODE,
        NETWORK_STATE_DEACTIVATING,
        NETWORK_STATE_ACTIVATING,
        NETWORK_STATE_FAILED,
        NETWORK_STATE_DISCONNECTED,
        NETWORK_STATE_PREPARE,
        NETWORK_STATE_CONFIG,
        NETWORK_STATE_AUTHENTICATING,
        NETWORK_STATE_NEED_AUTH,
        NETWORK_STATE_COMPLETED,
        NETWORK_STATE_IP_CONFIG,
        NETWORK_STATE_ACTIVATED
    }

    /// <summary>NetworkManager's device states, which older LinkBox firmware reports.</summary>
    public enum BUWiFiStatusEnum
    {
        /// <summary>
        /// The explicit values are the numbers that are reported, so casting the reported integer
        /// gives the state directly: for example, 100 is NM_DEVICE_STATE_ACTIVATED.
        /// </summary>
        NM_DEVICE_STATE_UNKNOWN = 0,
        NM_DEVICE_STATE_UNMANAGED = 10,
        NM_DEVICE_STATE_UNAVAILABLE = 20,
        NM_DEVICE_STATE_DISCONNECTED = 30,
        NM_DEVICE_STATE_PREPARE = 40,
        NM_DEVICE_STATE_CONFIG = 50,
        NM_DEVICE_STATE_NEED_AUTH = 60,
        NM_DEVICE_STATE_IP_CONFIG = 70,
        NM_DEVICE_STATE_IP_CHECK = 80,
        NM_DEVICE_STATE_SECONDARIES = 90,
        NM_DEVICE_STATE_ACTIVATED = 100,
        NM_DEVICE_STATE_DEACTIVATING = 110,
        NM_DEVICE_STATE_FAILED = 120
    }
}
