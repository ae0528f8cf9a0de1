/*
 * Saving stores the test database values, and Reload then discards the unsaved host and password,
 * so the saved values come back.
 */
using Xunit;

namespace ExportFloorData.Tests
{
    public class MySettingsTests
    {
        [Fact]
        public void Saved_settings_come_back_after_a_reload()
        {
            测试数据库.准备();
            MySettings.Default.Save();
            MySettings.Default.MySqlHost = MySettings.Default.MySqlPwd = "未保存";
            MySettings.Default.Reload();
            Assert.Equal(测试数据库.Host, MySettings.Default.MySqlHost);
            Assert.Equal(测试数据库.Password, MySettings.Default.MySqlPwd);
        }
    }
}
