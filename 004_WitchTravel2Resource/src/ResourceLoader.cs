/*
 * Builds names and paths for game data and turns them into streams and parsed rows. Built-in CSV
 * and map files come from resources embedded in this assembly. Custom-level maps, fonts and music
 * are looked up under an external folder relative to the working directory. DataLoad and
 * MapDataLoad share CreateDataStreamReader, which skips a header line, then split each following
 * line on commas and pass it to a caller-supplied callback.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Media;

namespace WitchTravel2.Resource
{
    public static class ResourceLoader
    {
        private static readonly Assembly assembly = typeof(ResourceLoader).Assembly;

        private const string dataDirectory = "データ";
        private const string mapDataDirectory = "マップデータ";
        private const string bgmDirectory = "BGM";
        private const string externResourceDirectory = "外部リソース";
        /// <summary>
        /// Prefix for manifest resource names, which separate folders with dots; for example
        /// directory データ and name X.csv give WitchTravel2.Resource.内部リソース.データ.X.csv.
        /// </summary>
        private const string embedResourceDirectory = "WitchTravel2.Resource.内部リソース.";

        /// <summary>
        /// 最小値と最大値を指定して、その間の数字が入ったReadonlyCollectionを作る
        /// </summary>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <returns></returns>
        public static ReadOnlyCollection<int> CreateRange(int min, int max)
        {
            // For min 3 and max 5 the array has 5 - 3 + 1 = 3 slots holding 3, 4, 5; equal bounds
            // give one element.
            if (max >= min)
            {
                var range = new int[max - min + 1];
                for (int i = 0; i < range.Length; i++)
                {
                    range[i] = i + min;
                }
                return new ReadOnlyCollection<int>(range);
            }
            else
                throw new ArgumentException("最大値が、最小値より小さくなっています");
        }

        /// <summary>
        /// フォントを読み込む
        /// </summary>
        internal static Typeface LoadFont(string name)
        {
            var path = GetExternResourcePath(name);
            // The relative path is resolved against the current working directory. If no file is
            // there, a typeface is built from a fixed family name instead.
            var fullpath = Path.GetFullPath(path);
            if (File.Exists(fullpath))
            {
                var collection = Fonts.GetFontFamilies(fullpath) as ReadOnlyCollection<FontFamily>;
                // Only the first font family found in the file is used, with normal style, weight
                // and stretch.
                var typeFace = new Typeface(collection[0],
                                        System.Windows.FontStyles.Normal,
                                        System.Windows.FontWeights.Normal,
                                        System.Windows.FontStretches.Normal);
                return typeFace;
            }
            else
                return new Typeface("MS Gothic");
        }

        /// <summary>
        /// 一行目は読み飛ばして、二行目以降を行ごとに分割して、actに通す
        /// actの第一引数は今の数、第二引数は分割された配列
        /// </summary>
        /// <param name="count">取得数</param>
        /// <param name="dataName">データの名前</param>
        /// <param name="act">読み込んだ行数と、分割された配列</param>
        internal static void DataLoad(int count, string dataName, Action<int, string[]> act)
        {
            using (var stream = LoadDataStream(dataDirectory, dataName))
            using (var sr = CreateDataStreamReader(stream))
            {
                // Reads exactly count lines; if the data ends sooner, ReadLine returns null and
                // Split throws. Splitting is a plain comma split with no quote handling.
                for (int i = 0; i < count; i++)
                {
                    var line = sr.ReadLine();
                    var array = line.Split(',');
                    act(i, array);
                }
            }
        }

        /// <summary>
        /// 一行目は読み飛ばして、二行目以降を行ごとに分割して、actに通す
        /// actの第一引数は分割された配列
        /// </summary>
        /// <param name="dataName">データの名前</param>
        /// <param name="act">分割された配列</param>
        internal static void MapDataLoad(int levelNum, string dataName, Action<string[]> act)
        {
            using (var stream = LoadMapDataStream(levelNum, mapDataDirectory, dataName))
            using (var sr = CreateDataStreamReader(stream))
            {
                // Unlike DataLoad, the row count is open: lines are read until Peek stops
                // reporting a character, so each remaining line reaches act.
                while (sr.Peek() > 0)
                {
                    var line = sr.ReadLine();
                    var array = line.Split(',');
                    act(array);
                }
            }
        }

        /// <summary>
        /// マップデータを読み込む
        /// </summary>
        internal static Stream MapAreaEmbedDataLoad(string fileName)
        {
            var path = GetEmbedResourcePath(mapDataDirectory, fileName + ".tmx");
            // GetManifestResourceStream returns null when no resource has that name.
            return assembly.GetManifestResourceStream(path);
        }
        internal static Stream MapAreaCustomDataLoad(string fileName)
        {
            var path = GetExternResourcePath(mapDataDirectory, fileName + ".tmx");
            // Opens the file under the external folder; a missing file makes File.OpenRead throw.
            return File.OpenRead(path);
        }

        /// <summary>
        /// データのストリームを返す
        /// </summary>
        /// <param name="dataName">データの名前</param>
        /// <returns>データのストリーム</returns>
        private static Stream LoadDataStream(string directory, string dataName)
        {
            var path = GetEmbedResourcePath(directory, dataName + ".csv");
            return assembly.GetManifestResourceStream(path);
        }

        /// <summary>
        /// マップデータのストリームを返す
        /// 8番はExtern、それ以外はEmbed
        /// 0-7;
        ///     0…demo,1…Area-1-1,2…Area-1-2,3…Area-2-1,4…Area-2-2,5…Area-3,6…Area-4,7…Final)
        /// 8;
        ///     8…Map
        /// </summary>
        /// <param name="dataName">データの名前</param>
        /// <returns>マップデータのストリーム</returns>
        private static Stream LoadMapDataStream(int levelNum, string directory, string dataName)
        {
            var path = "";
            // Only the custom level reads from the external folder on disk. Every other level
            // number maps to an embedded resource with the same directory and file name.
            if (levelNum != StageSelectData.LevelList.CustomLevel)
            {
                path = GetEmbedResourcePath(directory, dataName + ".csv");
                return assembly.GetManifestResourceStream(path);
            }
            else
            {
                path = GetExternResourcePath(directory, dataName + ".csv");
                return new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
        }

        /// <summary>
        /// データのReaderを作る
        /// この関数を使う時はusingして下さい
        /// </summary>
        /// <param name="stream">ストリーム</param>
        /// <returns>データのStreamReader</returns>
        private static StreamReader CreateDataStreamReader(Stream stream)
        {
            // The header line is read and dropped here, which is why DataLoad and MapDataLoad
            // start at the first data row. Callers dispose the reader, and disposing a
            // StreamReader also closes the stream it wraps.
            var sr = new StreamReader(stream, Encoding.Default);
            sr.ReadLine();

            return sr;
        }

        internal static string GetBGMPath(int bgmNum)
        {
            // For bgmNum 3 this gives the relative path 外部リソース/BGM/music3.mp3.
            return GetExternResourcePath(bgmDirectory, "music" + bgmNum + ".mp3");
        }

        private static string GetExternResourcePath(string name)
        {
            return externResourceDirectory + "/" + name;
        }
        private static string GetExternResourcePath(string directory, string name)
        {
            return externResourceDirectory + "/" + directory + "/" + name;
        }
        private static string GetEmbedResourcePath(string directory, string name)
        {
            return embedResourceDirectory + directory + "." + name;
        }
    }
}
