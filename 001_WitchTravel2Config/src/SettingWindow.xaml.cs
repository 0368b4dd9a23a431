/*
 * Shows the shared ConfigData.Instance settings in a modal WPF dialog and writes edits back to it.
 * Main creates the window and shows it modally, and the constructor fills the controls through
 * DisplayReset. Each key text box records the name of the pressed key rather than typed
 * characters. The reset button resets the config and reloads the controls, while the save button
 * parses every control back into the config and calls Save.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WitchTravel2.Config {
    /// <summary>
    /// SettingWindow.xaml の相互作用ロジック
    /// </summary>
    sealed partial class SettingWindow : Window {
        /// <summary>
        /// WPF windows must run on a single-threaded apartment thread.
        /// </summary>
        [System.STAThread()]
        static void Main() {
            var window = new SettingWindow();
            window.ShowDialog();
        }

        private SettingWindow() {
            InitializeComponent();

            // Runs after InitializeComponent, because the named controls it fills do not exist
            // before that call.
            DisplayReset();
        }

        private void DisplayReset() {
            WindowSizeSettingButtonInit();
            AnotherCheckButtonInit();
            SetKeyTextInit();
        }

        private void WindowSizeSettingButtonInit() {
            var config = ConfigData.Instance;

            // If the stored size matches none of the three values, no button is checked, and
            // saving then leaves WindowSizePercent unchanged.
            if (config.WindowSizePercent == ConfigData.WindowSizePercentList.Small) {
                SmallButton.IsChecked = true;
                return;
            }

            if (config.WindowSizePercent == ConfigData.WindowSizePercentList.Medium) {
                MediumButton.IsChecked = true;
                return;
            }

            if (config.WindowSizePercent == ConfigData.WindowSizePercentList.Big) {
                BigButton.IsChecked = true;
                return;
            }
        }

        private void AnotherCheckButtonInit() {
            var config = ConfigData.Instance;

            BgmCheck.IsChecked = config.IsSoundPlay;
        }

        private void SetKeyTextInit() {
            var config = ConfigData.Instance;

            UpKeyText.Text = config.UpKey.ToString();
            DownKeyText.Text = config.DownKey.ToString();
            LeftKeyText.Text = config.LeftKey.ToString();
            RightKeyText.Text = config.RightKey.ToString();

            OkayKeyText.Text = config.OkayKey.ToString();
            CancelKeyText.Text = config.CancelKey.ToString();
            BombShotKeyText.Text = config.BombShotKey.ToString();
            PauseKeyText.Text = config.PauseKey.ToString();
        }

        private void KeyTextChangeEvent(object sender, KeyEventArgs e) {
            var text = sender as TextBox;
            // Setting Handled stops the key from also being typed into the box, so pressing the
            // left arrow leaves exactly "Left".
            text.Text = e.Key.ToString();
            e.Handled = true;
        }

        private void DisplayResetButtonEvent(object sender, System.EventArgs e) {
            // The config is reset first so that DisplayReset reloads the controls from its new
            // values.
            ConfigData.Instance.Reset();
            DisplayReset();
        }

        private void DataSaveButtonEvent(object sender, System.EventArgs e) {
            var config = ConfigData.Instance;

            // IsChecked is a nullable bool, so comparing with true treats null as unchecked.
            if (SmallButton.IsChecked == true) {
                config.WindowSizePercent = ConfigData.WindowSizePercentList.Small;
            }
            else if (MediumButton.IsChecked == true) {
                config.WindowSizePercent = ConfigData.WindowSizePercentList.Medium;
            }
            else if (BigButton.IsChecked == true) {
                config.WindowSizePercent = ConfigData.WindowSizePercentList.Big;
            }

            config.IsSoundPlay = BgmCheck.IsChecked.Value;

            // The box text came from Key.ToString, so Enum.Parse maps the name back to the same
            // Key value.
            config.UpKey = (Key)System.Enum.Parse(typeof(Key), UpKeyText.Text);
            config.DownKey = (Key)System.Enum.Parse(typeof(Key), DownKeyText.Text);
            config.RightKey = (Key)System.Enum.Parse(typeof(Key), RightKeyText.Text);
            config.LeftKey = (Key)System.Enum.Parse(typeof(Key), LeftKeyText.Text);
            config.OkayKey = (Key)System.Enum.Parse(typeof(Key), OkayKeyText.Text);
            config.CancelKey = (Key)System.Enum.Parse(typeof(Key), CancelKeyText.Text);
            config.BombShotKey = (Key)System.Enum.Parse(typeof(Key), BombShotKeyText.Text);
            config.PauseKey = (Key)System.Enum.Parse(typeof(Key), PauseKeyText.Text);

            config.Save();
        }
    }
}
