/*
 * The four MySQL connection settings that ServerSettingForm edits and MySQLHelper reads. They are
 * user-scoped, so Save keeps them for the user; each starts empty until the user fills it in.
 */
using System.Configuration;

namespace ExportFloorData
{
    public sealed class MySettings : ApplicationSettingsBase
    {
        public static MySettings Default { get; } = (MySettings)Synchronized(new MySettings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MySqlHost
        {
            get { return (string)this["MySqlHost"]; }
            set { this["MySqlHost"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MySqlDB
        {
            get { return (string)this["MySqlDB"]; }
            set { this["MySqlDB"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MySqlName
        {
            get { return (string)this["MySqlName"]; }
            set { this["MySqlName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MySqlPwd
        {
            get { return (string)this["MySqlPwd"]; }
            set { this["MySqlPwd"] = value; }
        }
    }
}
