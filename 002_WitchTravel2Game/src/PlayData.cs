/*
 * Keeps the player's running totals across play: stage clears, enemies defeated overall, by shot,
 * by bomb and per enemy type, plus per-run stats that are not saved. Each counter with a setter
 * clamps to 0..999 through SetDataNumber. Save writes the four totals and then one line per enemy
 * type, and Load reads them back in the same order, so the two must change together.
 */
using System.IO;
using WitchTravel2.Resource;

namespace WitchTravel2.Game
{
    /// <summary>
    /// プレイ後に保存したいデータを保存するクラスです
    /// </summary>
    sealed class PlayData
    {
        //インスタンスの作成は１回だけ
        internal static PlayData Instance = new PlayData();
        /// <summary>各敵の倒した総数配列</summary>
        private readonly int[] defeatEnemiesTotal = new int[EnemyData.Count];
        /// <summary>（初期化処理）</summary>
        private PlayData()
        {
            Reset(true);
        }
        /// <summary>
        /// ステージクリア回数
        /// </summary>
        int stageClearCount;
        internal int StageClearCount
        {
            get
            {
                return stageClearCount;
            }
            set
            {
                stageClearCount = SetDataNumber(value);
            }
        }
        int defeatEnemyTotal;
        internal int DefeatEnemyTotal
        {
            get
            {
                return defeatEnemyTotal;
            }
            set
            {
                defeatEnemyTotal = SetDataNumber(value);
            }
        }
        int defeatEnemyInShotTotal;
        internal int DefeatEnemyInShotTotal
        {
            get
            {
                return defeatEnemyInShotTotal;
            }
            set
            {
                defeatEnemyInShotTotal = SetDataNumber(value);
            }
        }
        int defeatEnemyInBombTotal;
        internal int DefeatEnemyInBombTotal
        {
            get
            {
                return defeatEnemyInBombTotal;
            }
            set
            {
                defeatEnemyInBombTotal = SetDataNumber(value);
            }
        }
        /// <summary>
        /// These stats are plain fields with no clamp. Every Reset clears them, and they are not
        /// saved or loaded.
        /// </summary>
        internal int DefeatEnemyInBoomerang;
        internal int DefeatEnemyInDoubleShot;
        internal int DefeatEnemyInMetalBoomerang;
        internal int StageClearInUseWeaponCount;
        internal int StageClearInUseShotCount;
        internal int StageClearInUseBombCount;
        internal bool StageClearBombLimitZero;

        internal int GetDefeatEnemiesTotal(int index)
        {
            return defeatEnemiesTotal[index];
        }
        internal void SetDefeatEnemiesTotal(int index, int value)
        {
            defeatEnemiesTotal[index] = SetDataNumber(value);
        }
        /// <summary>
        /// 各プロパティのセット
        /// </summary>
        /// <param name="value">代入するセットする値</param>
        /// <returns><paramref name="value"/></returns>
        private int SetDataNumber(int value)
        {
            // Clamps to 0..999: 1000 becomes 999 and -1 becomes 0.
            if (value < 0) value = 0;
            else if (value > 999)  value = 999;
            return value;
        }
        /// <summary>
        /// データのリセット
        /// </summary>
        /// <param name="checkAllReset">
        /// lfalse : プレイデータの保持( 倒した敵のデータ )
        /// ltrue  : プレイデータのリセット( 基本的に尋ねない)
        /// </param>
        internal void Reset(bool checkAllReset)
        {
            // true also clears the saved totals and per-enemy counts; false clears only the
            // unsaved stats below.
            if (checkAllReset)
            {
                StageClearCount = 0;
                DefeatEnemyTotal = 0;
                DefeatEnemyInShotTotal = 0;
                DefeatEnemyInBombTotal = 0;
                for (int i = 0; i < defeatEnemiesTotal.Length; i++) defeatEnemiesTotal[i] = 0;
            }
            DefeatEnemyInBoomerang = 0;
            DefeatEnemyInDoubleShot = 0;
            DefeatEnemyInMetalBoomerang = 0;
            StageClearInUseWeaponCount = 0;
            StageClearInUseShotCount = 0;
            StageClearInUseBombCount = 0;
            StageClearBombLimitZero = false;
        }

        internal void Load(StreamReader sr)
        {
            // Expects 4 + EnemyData.Count lines, each an integer. A missing line or non-numeric
            // text makes int.Parse throw, leaving the values read so far already assigned.
            StageClearCount = int.Parse(sr.ReadLine());
            DefeatEnemyTotal = int.Parse(sr.ReadLine());
            DefeatEnemyInShotTotal = int.Parse(sr.ReadLine());
            DefeatEnemyInBombTotal = int.Parse(sr.ReadLine());
            for (int i = 0; i < defeatEnemiesTotal.Length; i++) defeatEnemiesTotal[i] = int.Parse(sr.ReadLine());
        }

        internal void Save(StreamWriter sw)
        {
            // Writes one number per line, in the order Load reads them.
            sw.WriteLine(StageClearCount);
            sw.WriteLine(DefeatEnemyTotal);
            sw.WriteLine(DefeatEnemyInShotTotal);
            sw.WriteLine(DefeatEnemyInBombTotal);
            for (int i = 0; i < defeatEnemiesTotal.Length; i++) sw.WriteLine(defeatEnemiesTotal[i]);
        }
    }
}
