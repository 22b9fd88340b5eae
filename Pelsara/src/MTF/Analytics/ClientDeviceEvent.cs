/*
 * Reports a "clientDevice" event describing the device, operating system, locale, language and
 * timezone, with nine values passed straight from Send to AddParam. Two nested enums constrain the
 * device type and operating system, while every other field is a free string whose format is set
 * entirely by the caller.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class ClientDeviceEvent : AnalyticsEvent
    {
        /// <summary>
        /// UNKNOWN is the fallback member, but it comes last, so default(DeviceType) is
        /// MOBILE_PHONE rather than UNKNOWN.
        /// </summary>
        public enum DeviceType
        {
            MOBILE_PHONE,
            TABLET,
            PC,
            CONSOLE,
            TV,
            HANDHELD,
            UNKNOWN
        }

        /// <summary>
        /// Likewise, default(OperatingSystem) is WINDOWS, so UNKNOWN has to be passed explicitly
        /// when the platform is not recognised.
        /// </summary>
        public enum OperatingSystem
        {
            WINDOWS,
            OSX,
            LINUX,
            IOS,
            TVOS,
            ANDROID,
            FIREOS,
            BLACKBERRY,
            UNKNOWN
        }

        public ClientDeviceEvent(
            string userLocale,
            string deviceName,
            DeviceType deviceType,
            string hardwareVersion,
            OperatingSystem operatingSystem,
            string operatingSystemVersion,
            string sdkVersion,
            string timezoneOffset,
            string userLanguage
        ) : base("clientDevice")
        {
            AddParam("userLocale", userLocale);
            AddParam("deviceName", deviceName);
            AddParam("deviceType", deviceType);
            AddParam("hardwareVersion", hardwareVersion);
            AddParam("operatingSystem", operatingSystem);
            AddParam("operatingSystemVersion", operatingSystemVersion);
            AddParam("sdkVersion", sdkVersion);
            // timezoneOffset is taken as a string, so no numeric validation or formatting happens
            // here.
            AddParam("timezoneOffset", timezoneOffset);
            AddParam("userLanguage", userLanguage);
        }
        public static void Send(
            string userLocale,
            string deviceName,
            DeviceType deviceType,
            string hardwareVersion,
            OperatingSystem operatingSystem,
            string operatingSystemVersion,
            string sdkVersion,
            string timezoneOffset,
            string userLanguage
        ) {
            ClientDeviceEvent clientDeviceEvent = new ClientDeviceEvent(
                userLocale,
                deviceName,
                deviceType,
                hardwareVersion,
                operatingSystem,
                operatingSystemVersion,
                sdkVersion,
                timezoneOffset,
                userLanguage
            );
            clientDeviceEvent.SendInternal();
        }
    }
}
