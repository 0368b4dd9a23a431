using System;
using System.Windows.Input;
using System.IO;

namespace WitchTravel2.Config {
	/// <summary>
	/// Configのデータを持つシングルトンクラス
	/// </summary>
	public sealed class ConfigData {
		/// <summary>
		/// コンフィグのデータのファイルの名前
		/// </summary>
		private const string dataName = "config.txt";
		/// <summary>
		/// インスタンスを保持する静的フィールド
		/// </summary>
		private static ConfigData instance;
		/// <summary>
		/// Windowサイズのパーセント
		/// </summary>
		private double windowSizePercent;
		/// <summary>
		/// 音を出力するかどうか。trueで出力する
		/// </summary>
		private bool isSoundPlay;
		/// <summary>
		/// Upに当てるキー
		/// </summary>
		private Key upKey;
		/// <summary>
		/// Downに当てるキー
		/// </summary>
		private Key downKey;
		/// <summary>
		/// Rightに当てるキー
		/// </summary>
		private Key rightKey;
		/// <summary>
		/// Leftに当てるキー
		/// </summary>
		private Key leftKey;
		/// <summary>
		/// Okayに当てるキー
		/// </summary>
		private Key okayKey;
		/// <summary>
		/// Cancelに当てるキー
		/// </summary>
		private Key cancelKey;
		/// <summary>
		/// BombShotに当てるキー
		/// </summary>
		private Key bombShotKey;
		/// <summary>
		/// Pauseに当てるキー
		/// </summary>
		private Key pauseKey;
		/// <summary>
		/// コンフィグの初期化及びデフォルト値の設定
		/// </summary>
		private ConfigData() {
			this.Reset();
		}
		/// <summary>
		/// インスタンスのプロパティ
		/// </summary>
		public static ConfigData Instance {
			get {
				if (ConfigData.instance == null) {
					ConfigData.instance = new ConfigData();
					// Load runs after the constructor's Reset, so a missing file leaves the
					// defaults. The instance is stored before Load, so if Load throws, later calls
					// return it partly loaded and never read the file again.
					ConfigData.instance.Load();
				}
				return ConfigData.instance;
			}
		}
		/// <summary>
		/// 各パラメータを初期化する
		/// </summary>
		internal void Reset() {
			// A factor, not a percent: 1.0 is 100% and equals WindowSizePercentList.Small, and
			// Medium 1.5 gives 150%. The keys below equal UseKeyList.
			this.WindowSizePercent = WindowSizePercentList.Small;
			this.IsSoundPlay = false;
			this.UpKey = Key.Up;
			this.DownKey = Key.Down;
			this.RightKey = Key.Right;
			this.LeftKey = Key.Left;
			this.OkayKey = Key.Z;
			this.CancelKey = Key.X;
			this.BombShotKey = Key.C;
			this.PauseKey = Key.P;
		}
		/// <summary>
		/// データファイルに書き込む
		/// </summary>
		internal void Save() {
			// The relative name resolves against the current directory, and an existing file is
			// overwritten.
			using (StreamWriter writer = new StreamWriter(ConfigData.dataName)){
				writer.WriteLine(this.WindowSizePercent);
				// Written as "True" or "False", the form bool.Parse accepts.
				writer.WriteLine(this.IsSoundPlay);
				// Each key is written as its enum name, which Enum.Parse in Load reads back.
				writer.WriteLine(this.UpKey);
				writer.WriteLine(this.DownKey);
				writer.WriteLine(this.RightKey);
				writer.WriteLine(this.LeftKey);
				writer.WriteLine(this.OkayKey);
				writer.WriteLine(this.CancelKey);
				writer.WriteLine(this.BombShotKey);
				writer.WriteLine(this.PauseKey);
			}
		}
		/// <summary>
		/// データファイルから読み込む
		/// </summary>
		internal void Load() {
			// With no file, every value stays as it was before the call.
			if (File.Exists(ConfigData.dataName)) {
				// Lines are read by position and must follow the order Save writes them in. A file
				// with fewer than ten lines throws IndexOutOfRangeException after the earlier
				// fields are already set.
				string[] str = File.ReadAllLines(ConfigData.dataName);
				// Parsed with the current culture, the same one Save writes with. A file holding
				// "1.5" may not parse where the decimal separator is a comma.
				this.WindowSizePercent = double.Parse(str[0]);
				this.IsSoundPlay = bool.Parse(str[1]);
				this.UpKey = (Key)Enum.Parse(typeof(Key), str[2]);
				this.DownKey = (Key)Enum.Parse(typeof(Key), str[3]);
				this.RightKey = (Key)Enum.Parse(typeof(Key), str[4]);
				this.LeftKey = (Key)Enum.Parse(typeof(Key), str[5]);
				this.OkayKey = (Key)Enum.Parse(typeof(Key), str[6]);
				this.CancelKey = (Key)Enum.Parse(typeof(Key), str[7]);
				this.BombShotKey = (Key)Enum.Parse(typeof(Key), str[8]);
				this.PauseKey = (Key)Enum.Parse(typeof(Key), str[9]);
			}
		}
		/// <summary>
		/// Windowサイズのプロパティ
		/// </summary>
		public double WindowSizePercent {
			get { return this.windowSizePercent; }
			internal set { this.windowSizePercent = value; }
		}
		/// <summary>
		/// 音を出力するかのプロパティ
		/// </summary>
		public bool IsSoundPlay {
			get { return this.isSoundPlay; }
			internal set { this.isSoundPlay = value; }
		}
		/// <summary>
		/// Upキーのプロパティ
		/// </summary>
		public Key UpKey {
			get { return this.upKey; }
			internal set { this.upKey = value; }
		}
		/// <summary>
		/// Downキーのプロパティ
		/// </summary>
		public Key DownKey {
			get { return this.downKey; }
			internal set { this.downKey = value; }
		}
		/// <summary>
		/// Rightキーのプロパティ
		/// </summary>
		public Key RightKey {
			get { return this.rightKey; }
			internal set { this.rightKey = value; }
		}
		/// <summary>
		/// Leftキーのプロパティ
		/// </summary>
		public Key LeftKey {
			get { return this.leftKey; }
			internal set { this.leftKey = value; }
		}
		/// <summary>
		/// Okayキーのプロパティ
		/// </summary>
		public Key OkayKey {
			get { return this.okayKey; }
			internal set { this.okayKey = value; }
		}
		/// <summary>
		/// Cancelキーのプロパティ
		/// </summary>
		public Key CancelKey {
			get { return this.cancelKey; }
			internal set { this.cancelKey = value; }
		}
		/// <summary>
		/// BombShotキーのプロパティ
		/// </summary>
		public Key BombShotKey {
			get { return this.bombShotKey; }
			internal set { this.bombShotKey = value; }
		}
		/// <summary>
		/// Pauseキーのプロパティ
		/// </summary>
		public Key PauseKey {
			get { return this.pauseKey; }
			internal set { this.pauseKey = value; }
		}
		/// <summary>
		/// 割り当てられるキーのリストの型
		/// </summary>
		internal static class UseKeyList {
			/// <summary>
			/// UPに割り当てるのが妥当だと思われるキー
			/// </summary>
			internal const Key UpKey = Key.Up;
			/// <summary>
			/// Downに割り当てるのが妥当だと思われるキー
			/// </summary>
			internal const Key DownKey = Key.Down;
			/// <summary>
			/// Rightに割り当てるのが妥当だと思われるキー
			/// </summary>
			internal const Key RightKey = Key.Right;
			/// <summary>
			/// Leftに割り当てるのが妥当だと思われるキー
			/// </summary>
			internal const Key LeftKey = Key.Left;
			/// <summary>
			/// Okayに割り当てるのが妥当だと思われるキー
			/// </summary>
			internal const Key OkayKey = Key.Z;
			/// <summary>
			/// Cancelに割り当てるのが妥当だと思われるキー
			/// </summary>
			internal const Key CancelKey = Key.X;
			/// <summary>
			/// BombShotに割り当てるのが妥当だと思われるキー
			/// </summary>
			internal const Key BombShotKey = Key.C;
			/// <summary>
			/// Pauseに割り当てるのが妥当だと思われるキー
			/// </summary>
			internal const Key PauseKey = Key.P;
		}
		/// <summary>
		/// Windowサイズを決めるパラメータの型
		/// </summary>
		internal static class WindowSizePercentList {
			/// <summary>
			/// 小さいサイズ
			/// </summary>
			internal const double Small = 1.0;
			/// <summary>
			/// 中くらいのサイズ
			/// </summary>
			internal const double Medium = 1.5;
			/// <summary>
			/// 大きいサイズ
			/// </summary>
			internal const double Big = 2.0;
		}
	}
}
