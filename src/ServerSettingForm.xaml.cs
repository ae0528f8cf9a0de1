/*
 * Edits the four MySQL connection settings that MySQLHelper reads when it is constructed. The
 * constructor fills the fields from the stored settings. OK or Enter validates the fields, writes
 * the trimmed values back and saves them, while Cancel or Escape closes the window without saving
 * anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ExportFloorData
{
    /// <summary>
    /// ServerSettingForm.xaml 的交互逻辑
    /// </summary>
    public partial class ServerSettingForm : Window
    {
        public ServerSettingForm()
        {
            // The named fields exist only after InitializeComponent, so the stored values can be
            // loaded only after this call.
            InitializeComponent();
            tb_host.Text = MySettings.Default.MySqlHost.Trim();
            tb_dbName.Text = MySettings.Default.MySqlDB.Trim();
            tb_userName.Text = MySettings.Default.MySqlName.Trim();
            tb_pwd.Password = MySettings.Default.MySqlPwd.Trim();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            ok();
        }

        /// <summary>
        /// The OK button and the Enter key both run this method. When validation fails the window
        /// stays open, so the user can correct the field that was reported.
        /// </summary>
        private void ok()
        {
            if (IsInputValid())
            {
                MySettings.Default.MySqlHost = tb_host.Text.Trim();
                MySettings.Default.MySqlDB = tb_dbName.Text.Trim();
                MySettings.Default.MySqlName = tb_userName.Text.Trim();
                MySettings.Default.MySqlPwd = tb_pwd.Password.Trim();
                // Save persists the values, so MySQLHelper instances created afterwards connect
                // with them.
                MySettings.Default.Save();
                this.Close();
            }
        }

        /// <summary>
        /// Checks host, database, user name and password in that order. It reports only the first
        /// field that is empty or holds only spaces, which would be saved empty once trimmed, and
        /// returns false at that point.
        /// </summary>
        private bool IsInputValid()
        {
            if (string.IsNullOrWhiteSpace(tb_host.Text))
            {
                MessageBox.Show("请输入主机IP。");
                return false;
            }
            if(string.IsNullOrWhiteSpace(tb_dbName.Text))
            {
                MessageBox.Show("请输入数据库名称。");
                return false;
            }
            if (string.IsNullOrWhiteSpace(tb_userName.Text))
            {
                MessageBox.Show("请输入用户名。");
                return false;
            }
            if (string.IsNullOrWhiteSpace(tb_pwd.Password))
            {
                MessageBox.Show("请输入密码。");
                return false;
            }
            return true;
        }


        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.KeyStates == System.Windows.Input.Keyboard.GetKeyStates(System.Windows.Input.Key.Return))
            {
                // Marks the key as handled so nothing else processes it before ok runs.
                e.Handled = true;
                ok();
            }
            else if (e.KeyStates == System.Windows.Input.Keyboard.GetKeyStates(System.Windows.Input.Key.Escape))
            {
                this.Close();
            }
        }
    }
}
