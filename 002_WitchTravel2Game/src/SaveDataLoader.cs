/*
 * Persists stage-clear, play and achievement data to one text file in the working directory; Load
 * returns false, reading nothing, when that file is absent.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Media;
using WitchTravel2.Config;

namespace WitchTravel2.Game
{
	internal static class SaveDataLoader
	{
		private const string fileName = "data.txt";
		internal static bool Load()
		{
			if (File.Exists(fileName))
			{
				using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
				using (var sr = new StreamReader(fs))
				{
					// The three sections share one reader, each continuing where the previous
					// stopped, so this order must match Save.
					StageClearData.Instance.Load(sr);
					PlayData.Instance.Load(sr);
					AchievementData.Instance.Load(sr);
				}
				return true;
			}
			return false;
		}

		internal static void Save()
		{
			using (var fs = new FileStream(fileName, FileMode.Create))
			using (var sw = new StreamWriter(fs))
			{
				StageClearData.Instance.Save(sw);
				PlayData.Instance.Save(sw);
				AchievementData.Instance.Save(sw);
			}
		}
	}
}
